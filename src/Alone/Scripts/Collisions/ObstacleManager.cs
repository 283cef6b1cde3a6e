/*
 * Forwards game start and end to every spawner in obstacleSpawners, starting or stopping each
 * one's spawning. The handlers are attached in OnEnable and detached in OnDisable, so while the
 * manager is disabled the spawners stay in whatever state they were in.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour
{
    /// <summary>
    /// Filled in the inspector; an empty list makes both handlers do nothing.
    /// </summary>
    public List<ObstacleSpawner> obstacleSpawners = new List<ObstacleSpawner>();
    
    private void OnEnable()
    {
        Debug.Log("On Enable");
        GameCommunication.GameStart += HandleGameStart;
        GameCommunication.GameEnd += HandleGameEnd;
    }
    
    private void OnDisable()
    {
        GameCommunication.GameStart -= HandleGameStart;
        GameCommunication.GameEnd -= HandleGameEnd;
    }
    
    private void HandleGameStart()
    {
        Debug.Log("handle game start");
        foreach(ObstacleSpawner oSpawner in obstacleSpawners)
        {
            oSpawner.StartSpawningSequence();
        }
    }
    
    private void HandleGameEnd() 
    {
        foreach(ObstacleSpawner oSpawner in obstacleSpawners)
        {
            oSpawner.StopSpawningSequence();  
        }          
    }
}
