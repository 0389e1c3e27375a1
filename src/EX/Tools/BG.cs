/*
 * Serializable pairing of a package name with the background sprite used for it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EX.Tools
{
    [Serializable]
    public class BG
    {
        public string PackageName;
        public Sprite sprite;
    }
}
