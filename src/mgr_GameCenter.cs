/*
 * Tracks Game Center availability and sign-in for the local player and shows the player's alias in
 * a text field. OnEnable reads availability and hooks the manager's static events, and OnDisable
 * unhooks them. playerAuthenticated and playerLoggedOut keep gcAuth current, and GCAuthenticate
 * uses both flags to choose between showing achievements and requesting sign-in.
 */
using System.Collections.Generic;
using UnityEngine;

public class mgr_GameCenter : MonoBehaviour
{
    /// <summary>
    /// gcAva is read once per OnEnable; gcAuth changes only through the authentication and logout
    /// callbacks.
    /// </summary>
    public bool             gcAva;
    public bool             gcAuth;

    public SpriteText GCAliasTxt;

    /// <summary>
    /// Subscribed in OnEnable and removed in OnDisable, so the static events stop calling this
    /// object while it is disabled.
    /// </summary>
    void OnEnable()
    {
        gcAva = GameCenterBinding.isGameCenterAvailable();
        Debug.Log("Game Center Available" + gcAva);
        
        GameCenterManager.loadPlayerDataFailed +=  loadPlayerDataFailed;
        GameCenterManager.playerDataLoaded += playerDataLoaded;
        GameCenterManager.playerAuthenticated += playerAuthenticated;
        GameCenterManager.playerFailedToAuthenticate += playerFailedToAuthenticate;
        GameCenterManager.playerLoggedOut += playerLoggedOut;
    }

    void OnDisable()
    {
        //Unsubscribe events
        GameCenterManager.loadPlayerDataFailed -= loadPlayerDataFailed;
        GameCenterManager.playerDataLoaded -= playerDataLoaded;
        GameCenterManager.playerAuthenticated -= playerAuthenticated;
        GameCenterManager.playerFailedToAuthenticate -= playerFailedToAuthenticate;
        GameCenterManager.playerLoggedOut -= playerLoggedOut;
    }

    void GCAuthenticate()
    {
        // Achievements open only when the service is available and the player is signed in;
        // otherwise a sign-in is requested, even when availability was false.
        if (gcAva && gcAuth)
        {
            Debug.Log("Show Achievements");
            GameCenterBinding.showAchievements();
            
        }
        else
            GameCenterBinding.authenticateLocalPlayer();
        
    }

    void GCShowUN()
    {
        string alias = GameCenterBinding.playerAlias();
        GCAliasTxt.Text = alias;
        Debug.Log("Player alias: " + alias);
    }

    /// <summary>
    /// The flag is set before the alias is shown, so the next GCAuthenticate opens achievements.
    /// </summary>
    void playerAuthenticated()
    {
        Debug.Log("playerAuthenticated");
        gcAuth = true;
        GCShowUN();
    }

    void playerFailedToAuthenticate(string error)
    {
        Debug.Log("playerFailedToAuthenticate: " + error);
    }

    void playerLoggedOut()
    {
        Debug.Log("playerLoggedOut");
        gcAuth = false;
    }

    /// <summary>
    /// Only logs each returned player; nothing is stored.
    /// </summary>
    void playerDataLoaded(List<GameCenterPlayer> players)
    {
        Debug.Log("playerDataLoaded");
        foreach (GameCenterPlayer p in players)
        {
            Debug.Log(p);
        }
    }

    void loadPlayerDataFailed(string error)
    {
        Debug.Log("loadPlayerDataFailed: " + error);
    }
        
}
