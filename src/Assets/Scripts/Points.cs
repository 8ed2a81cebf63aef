/*
 * Labels the current and next level. It finds the text children p_C and p_N under Image_C and
 * Image_N and writes the active build index and that index plus one. Example: scene 3 shows 3 and
 * 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Points : MonoBehaviour
{
    GameObject points;
    GameObject img_C;
    GameObject img_N;

    GameObject p_C;
    GameObject p_N;

    void Start()
    {
        points = gameObject;

        img_C = points.transform.Find("Image_C").gameObject;
        img_N = points.transform.Find("Image_N").gameObject;

        p_C = img_C.transform.Find("p_C").gameObject;
        p_N = img_N.transform.Find("p_N").gameObject;


        int _p_C = SceneManager.GetActiveScene().buildIndex;

        int _p_N = _p_C + 1;

        p_C.GetComponent<Text>().text = SceneManager.GetActiveScene().buildIndex.ToString();
        p_N.GetComponent<Text>().text = _p_N.ToString();



    }


    void Update()
    {

    }
}
