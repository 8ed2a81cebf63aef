/*
 * Holds the run's score and gem counts, which the player scripts and ProgressSaver read.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public int score { get; set; }
    public int gems { get; set; }
}
