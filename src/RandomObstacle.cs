/*
 * Awake spawns one random Config.ObstacleList obstacle as a child with a per-percent chance, since
 * Range(0, 100) yields 0–99. Otherwise it destroys this object.
 */
using UnityEngine;

public class RandomObstacle : MonoBehaviour
{
    public int per = 50;

    private void Awake()
    {
        if (UnityEngine.Random.Range(0, 100) < per)
        {
            Instantiate(Singleton<Config>.Instance.ObstacleList[UnityEngine.Random.Range(0, Singleton<Config>.Instance.ObstacleList.Count)],transform);
        }
        else
        {
            print("Destroy");
            Destroy(gameObject);
        }
    }
}
