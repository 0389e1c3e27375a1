/*
 * Asset holding one entry per game built from this project, each with store, signing and ad
 * settings; the running game is picked by matching PackageName to Application.identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace EX.Tools
{
    [CreateAssetMenu(fileName = "CloneGameData", menuName = "EX/CreateNewCloneDataBase")]
    public class CloneGames : ScriptableObject
    {
        [Serializable]
        public class GameItem
        {
            public bool IsOpenEditor;
            public string ProductName;
            public string CompanyName;
            public float Version;
            public string PackageName;
            public int BundleVersionCode;
            public Texture2D GameIcon;
            public string KeyStoreName;
            public string AdmoID;
            public string UnityAdsID;
        }

        public bool IsCurrentGame(GameItem gameItem)
        {
            return gameItem.PackageName == Application.identifier;
        }
        public GameItem GetCurrenGame()
        {
            // Single throws unless exactly one item has the running package name, so a duplicate
            // or a missing entry breaks every caller.
            return gameItems.Single(obj => obj.PackageName == Application.identifier);
        }
        public void GetAdsSettings(ref AdmobAdAgent admobAdAgent, ref unityAds unityAds)
        {
            var currentGame = GetCurrenGame();
            // Spaces are stripped from both IDs, e.g. " a b " becomes "ab"; both ad objects must
            // be non-null or this throws.
            admobAdAgent.interstitialAdUnitIdAndroid = currentGame.AdmoID.Replace(" ",string.Empty);
            unityAds.gameId = currentGame.UnityAdsID.Replace(" ",string.Empty);
        }
        public List<GameItem> gameItems= new List<GameItem>();
        
    }
}
