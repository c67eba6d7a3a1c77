/*
 * Positions two score markers at the left and right edges of an orthographic text camera and
 * swings a pause panel between three rotations. GamePauseActive chooses the target rotation and
 * which colliders are enabled. The gamePauseAnim coroutine then turns the panel toward that
 * rotation. Each call stops any running swing before starting a new one.
 */
using System.Collections;
using UnityEngine;

public class CameraText : MonoBehaviour
{
    public Camera CameraTxt;
    public Transform Pl1Score;
    public Transform Pl2Score;
    public Transform GamePause;
    public LayerMask LayerMenuText;

    void Start()
    {
        // The view's half-width is aspect times orthographicSize. For example, with aspect 1.6 and
        // size 5 the markers sit at x = -7.8 and x = 7.8, each 0.2 inside the edge.
        Pl1Score.localPosition = new Vector3(-CameraTxt.aspect * CameraTxt.orthographicSize + 0.2f, -4.8f, 10f);
        Pl2Score.localPosition = new Vector3(CameraTxt.aspect * CameraTxt.orthographicSize - 0.2f, -4.8f, 10f);


    }
    /// <summary>
    /// The CallMenu flag wins over GameContinue. With both flags false, every child BoxCollider is
    /// disabled and the panel turns to 90 degrees.
    /// </summary>
    public void GamePauseActive(bool isCallMenuOn, bool isGameContinueOn)
    {
        if (isCallMenuOn)
        {
            GamePause.Find("CallMenu").GetComponent<Collider>().enabled = true;
            StopCoroutine("gamePauseAnim");
            StartCoroutine("gamePauseAnim", Quaternion.Euler(0, 0, 0));
        }
        else if (isGameContinueOn)
        {
            GamePause.Find("GameContinue").GetComponent<Collider>().enabled = true;
            StopCoroutine("gamePauseAnim");
            StartCoroutine("gamePauseAnim", Quaternion.Euler(180, 0, 0));
        }
        else
        {
            BoxCollider[]  boxColliders = GamePause.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider col in boxColliders)
            {
                col.enabled = false;
            }
            StopCoroutine("gamePauseAnim");
            StartCoroutine("gamePauseAnim", Quaternion.Euler(90, 0, 0));
        }

    }
    /// <summary>
    /// The step grows by frame time, so the swing takes about one second. The final assignment
    /// snaps the panel exactly onto the target.
    /// </summary>
    IEnumerator gamePauseAnim(Quaternion endRot)
    {
        Quaternion startRot = GamePause.rotation;
        float step = 0f;
        while (step < 1)
        {
            GamePause.rotation = Quaternion.Lerp(startRot, endRot, step);
            step += Time.deltaTime;
            yield return null;
        }
        GamePause.rotation = endRot;
    }
}
