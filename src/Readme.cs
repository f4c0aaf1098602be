/*
 * Serialized readme asset data: icon, title, layout flag, icon width limit, and sections with link
 * fields.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;
    public float iconMaxWidth = 128f;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
