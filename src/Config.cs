/*
 * Holds Inspector-set tuning values that other classes read through Singleton<Config>.Instance,
 * such as CameraFieldRate for CameraFieldManager and playerPrefabs for CreateModelList.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config : Singleton<Config>
{
    [Header("Player")]
    public float PlayerMoveSpeed;

    public float CollisionForce;
    public int SceneMaxPlayer;
    public float collisionTime;

    public PlayerPrefab[] playerPrefabs;

    [Header("GroundManger")]

    [Header("GroundObstacles")]
    public List<GameObject> ObstacleList;

    [Header("CameraFieldRate")]
    public int CameraFieldRate; 

    public float maskTweenTime;
}
