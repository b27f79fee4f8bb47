/*
 * Builds a row of player models. Start instantiates one model per Config.playerPrefabs entry as
 * children of this object, spaced two units apart on x. It greys out each model whose unlock
 * requirement Prefs does not yet meet. The two lookup methods find which model lies closest to a
 * given camera and return either its index in models, which matches the playerPrefabs index, or
 * its world position.
 */
using UnityEngine;

public class CreateModelList : Singleton<CreateModelList>
{
    [HideInInspector] public System.Collections.Generic.List<GameObject> models;

    void Start()
    {
        models = new System.Collections.Generic.List<GameObject>();

        // Logs the mask value of the "Model" layer; it has no effect on what follows.
        print(LayerMask.GetMask("Model"));

        for (int index = 0; index < Singleton<Config>.Instance.playerPrefabs.Length; index++)
        {
            GameObject model = Instantiate(Singleton<Config>.Instance.playerPrefabs[index].prefab, transform);
            // Index 0 sits at local x 0 and index 3 at local x 6.
            model.transform.localPosition = new Vector3(index * 2, 0, 0);
            model.transform.localEulerAngles = new Vector3(0, -30, 0);

            // Only the root object gets layer 10; its child objects keep their own layers.
            model.layer = 10;

            models.Add(model);

            PlayerPrefab prefab = Singleton<Config>.Instance.playerPrefabs[index];

            switch (prefab.type)
            {
                // A model stays dimmed while its stat is below unlockCount: type Level with
                // unlockCount 5 and Prefs.Level 3 is greyed. A type without a case here is never
                // dimmed.
                case UnlockType.GameCount:
                    if (Prefs.GameCount < prefab.unlockCount)
                    {
                        SetUnlockMat(model);
                    }
                    break;

                case UnlockType.KillNumber:
                    if (Prefs.KillNumber < prefab.unlockCount)
                    {
                        SetUnlockMat(model);
                    }
                    break;

                case UnlockType.Level:
                    if (Prefs.Level < prefab.unlockCount)
                    {
                        SetUnlockMat(model);
                    }
                    break;

                case UnlockType.ReviveCount:
                    if (Prefs.ReviveCount < prefab.unlockCount)
                    {
                        SetUnlockMat(model);
                    }
                    break;

                case UnlockType.WinCount:
                    if (Prefs.WinCount < prefab.unlockCount)
                    {
                        SetUnlockMat(model);
                    }
                    break;
            }
        }
    }
    
    public int GetPlayerPrefab(Transform camera)
    {
        float minDis = 999999;
        int index = 0;

        // The strict < keeps the first model on a distance tie, and with no models the result is
        // 0.
        for(int i = 0 ; i < models.Count ; i ++)
        {
            float dis = Vector3.Distance(models[i].transform.position, camera.position);
            
            if(dis < minDis)
            {
                minDis = dis;
                index = i;
            }
        }
        
        return index;
    }

    public Vector3 GetNearModel(Transform camera)
    {
        float minDis = 999999;
        int index = 0;

        for(int i = 0 ; i < models.Count ; i ++)
        {
            float dis = Vector3.Distance(models[i].transform.position, camera.position);
            
            if(dis < minDis)
            {
                minDis = dis;
                index = i;
            }
        }

        // models[index] throws if the list is empty, unlike GetPlayerPrefab.
        return models[index].transform.position;
    }
    
    void SetUnlockMat(GameObject go)
    {
        // Renderer.materials returns per-renderer material copies, so only this model is dimmed,
        // and only the first SkinnedMeshRenderer found in its children is changed.
        foreach(Material material in go.GetComponentInChildren<SkinnedMeshRenderer>().materials)
        {
            material.color = new Color(0.3f, 0.3f, 0.3f, 0f);
        }
    }
}
