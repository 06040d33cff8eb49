/*
 * Asset holding an icon, a title, a layout-loaded flag and a list of sections, each with a
 * heading, text, link text and url.
 */
using System;
using UnityEngine;

#pragma warning disable 649 // Disable warning due to unassigned fields, they are serialized in the inspector
public class Readme : ScriptableObject
{
    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
    
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;
}
#pragma warning restore 649
