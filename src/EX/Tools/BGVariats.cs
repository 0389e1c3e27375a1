/*
 * Swaps this object's Image sprite for the background whose package name matches the running game,
 * and leaves the default sprite when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

namespace EX.Tools
{
    public class BGVariats : CloneBehaviour
    {
        Image image;
        public List<BG> bGs=new List<BG>();

        protected override void Awake()
        {
            base.Awake();
            image = GetComponent<Image>();
            InitBg();
        }
        

        private void InitBg()
        {
            if (bGs.Any(obj => obj.PackageName == cloneGames.GetCurrenGame().PackageName))
            {
                // Single throws if two entries share the package name, so keep names unique in
                // bGs.
                image.sprite = bGs.Single(obj => obj.PackageName == cloneGames.GetCurrenGame().PackageName)
                    .sprite;
            }
        }
    }
}
