/*
 * Base for components that need the shared clone data asset: Awake loads it from Resources and
 * raises OnLoadData only when it was found.
 */
using UnityEngine;

namespace EX.Tools
{
    public class CloneBehaviour : MonoBehaviour
    {
        protected CloneGames cloneGames;
        protected delegate void LoadData();

       protected event LoadData OnLoadData;

        protected virtual void Awake()
        {
            cloneGames = Resources.Load<CloneGames>("CloneGameData");
            if (null != cloneGames)
            {
                if (OnLoadData != null) OnLoadData();
            }
        }
    }
}
