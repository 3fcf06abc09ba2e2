/*
 * Moves a balloon with a rider sideways across the scene. A row is picked by level and a side at
 * random, filling sets a speed and a direction toward the centre, and Update slides the balloon
 * until it leaves the ±12.5 band or is hit. The game manager singleton supplies the level and the
 * sound and voice flags, and is told when the balloon escapes or bursts. The rider is driven only
 * through SendMessage calls. The shared state is moveActive, currSpeed and myDir, and ResetBalloon
 * clears the first two and returns the balloon to its Awake position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Balloon : MonoBehaviour
{
    private Transform myTrans;
    /// <summary>
    /// Captured in Awake and reused by ResetBalloon, so the scene position is the resting spot
    /// between flights.
    /// </summary>
    private Vector3 myStartPos;

    public Vector2 frontRowXStart;
    public Vector2 middleRowXStart;
    public float frontRowZPos;
    public float middleRowZPos;
    public Vector2[] frontRowYRanges;
    public Vector2[] middleRowYRanges;

    private bool moveActive;
    /// <summary>
    /// Indexed by the manager's currLevel, as lvlScores is, so both need an entry for every level
    /// the game reaches.
    /// </summary>
    public float[] lvlSpeeds;
    private float currSpeed;
    private int myDir;

    public Transform balloonBust;

    public GameObject myRider;

    private AudioClip sfx_BalloonFill;
    private AudioClip sfx_BalloonTap;
    private AudioClip sfx_BalloonPop;

    public int[] lvlScores;

    void Awake()
    {
        myTrans = gameObject.transform;
        myStartPos = myTrans.position;
    }

    void Update()
    {
        if (moveActive)
        {
            // The bounds are strict, so a row start at exactly ±12.5 or beyond would reset on the
            // first frame; start X values must lie inside.
            if (myTrans.position.x < 12.5f && myTrans.position.x > -12.5f)
            {
                myTrans.Translate(Time.deltaTime * currSpeed * myDir, 0f, 0f);
            }
            else
            {
                ResetBalloon();
                mgr_Game.s_Instance.ResetBalloonFruit();
            }
        }
    }

    private void Init()
    {
        // Clips load only when sound effects are on; otherwise they stay null and the PlayOneShot
        // calls below are passed null.
        if (mgr_Game.s_Instance.isSFXActive)
        {
            sfx_BalloonFill = (AudioClip)Resources.Load("sfx_Balloon_Fill");
            sfx_BalloonTap = (AudioClip)Resources.Load("sfx_Balloon_Tap");
            sfx_BalloonPop = (AudioClip)Resources.Load("sfx_Balloon_Pop");
        }

        myRider.SendMessage("Init");

        moveActive = false;
    }

    private void PlaceBalloon()
    {
        if (!moveActive)
        {
            myRider.SendMessage("BalloonScore", lvlScores[mgr_Game.s_Instance.currLevel]);

            // Levels 0 and 1 use the front row, and level 2 and up use the middle row.
            if (mgr_Game.s_Instance.currLevel < 2)
            {
                PlaceOnFrontRow();
            }
            else
            {
                PlaceOnMiddleRow();
            }

            FillBalloon();
        }
    }

    private void PlaceOnFrontRow()
    {
        // Random.Range(0, 2) returns 0 or 1, so each side has an even chance.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            myTrans.position = new Vector3(frontRowXStart.x, 4f, frontRowZPos);
        }
        else
        {
            myTrans.position = new Vector3(frontRowXStart.y, 4f, frontRowZPos);
        }
    }

    private void PlaceOnMiddleRow()
    {
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            myTrans.position = new Vector3(middleRowXStart.x, 4f, middleRowZPos);
        }
        else
        {
            myTrans.position = new Vector3(middleRowXStart.y, 4f, middleRowZPos);
        }
    }

    public void FillBalloon()
    {
        audio.PlayOneShot(sfx_BalloonFill);

        MoveBalloon();

        // Half the time, when voice is on, the rider speaks after 10 seconds; otherwise it enters
        // silently at once.
        if (UnityEngine.Random.Range(0, 2) == 1 && mgr_Game.s_Instance.isVOActive)
        {
            StartCoroutine(FillComplete(10f));
        }
        else
        {
            myRider.SendMessage("BalloonEnterSilent");
        }
    }

    IEnumerator FillComplete(float theDelay)
    {
        yield return new WaitForSeconds(theDelay);

        // The flag is read only when the wait ends, so a balloon that escaped or burst in the
        // meantime keeps the rider quiet unless it is flying again by then.
        if (moveActive)
        {
            myRider.SendMessage("BalloonEnterSpeak");
        }
    }

    private void MoveBalloon()
    {
        currSpeed = lvlSpeeds[mgr_Game.s_Instance.currLevel];

        // Heads toward the centre: a start at x = -12 gives myDir = 1, and a start at x = 12 gives
        // -1.
        if (myTrans.position.x < 0)
        {
            myDir = 1;
        }
        else
        {
            myDir = -1;
        }

        moveActive = true;
    }

    public void BalloonTap()
    {
        audio.PlayOneShot(sfx_BalloonTap);

        // Any value other than 1, including the initial 0, becomes 1.
        if (myDir == 1)
        {
            myDir = -1;
        }
        else
        {
            myDir = 1;
        }
    }

    private void BalloonDirSwitch()
    {
        myTrans.eulerAngles = new Vector3(0f, 0f, 0f);
    }

    public void BalloonHit()
    {
        // Detaching first leaves the rider where it is when ResetBalloon moves the balloon back to
        // its start.
        myRider.transform.parent = null;

        myRider.SendMessage("BalloonDrop", lvlScores[mgr_Game.s_Instance.currLevel]);

        Instantiate(balloonBust, myTrans.position, myTrans.rotation);

        // Stopping cuts any fill sound still playing, so only the pop is heard.
        audio.Stop();

        audio.PlayOneShot(sfx_BalloonPop);

        ResetBalloon();

        mgr_Game.s_Instance.BalloonBonus();
    }

    public void ResetBalloon()
    {
        moveActive = false;
        currSpeed = 0f;
        myTrans.position = myStartPos;
    }
}
