/*
 * Serializable preferences that Ruler reads through GameManager.manager.settings for units,
 * colours and tick thickness.
 */
using System;

[Serializable]
public class Settings
{
    public bool isSoundOn { get; set; }
    public bool isDay { get; set; }

    public bool isRuler { get; set; }

    public bool isInch { get; set; }

    public float customDPI { get; set; }

    public byte scaleDivisionThickness { get; set; }
}
