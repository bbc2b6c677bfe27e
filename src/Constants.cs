/*
 * Fixed English and German interface strings, plus static slots that hold the text for the current
 * language. Code in this class never assigns the unprefixed fields, so they stay null until
 * something outside sets them. languageText names the two supported languages.
 */
using System;

public class Constants {
    public static readonly String STRING_EN_HIDDEN_DESC = "Look! Grandma is showing you what items to find";
    public static readonly String STRING_EN_COUNT_DESC = "Can you find 10 of the same item?";
    public static readonly String STRING_EN_COLOR_DESC = "Find 10 objects of the color below";
    public static readonly String STRING_EN_PLAY = "Play";
    public static readonly String STRING_EN_LEVEL_PICKER_TITLE = "Choose a Room";

    public static readonly String STRING_GE_HIDDEN_DESC = "Schau! Großmutter zeigt dir welche Gegenstände du finden sollst";
    public static readonly String STRING_GE_COUNT_DESC = "Kannst du die 10 gleichen Gegenstände finden?";
    public static readonly String STRING_GE_COLOR_DESC = "Finde 10 Gegenstände in der unten gezeigten Farbe";
    public static readonly String STRING_GE_PLAY = "Spilen";
    public static readonly String STRING_GE_LEVEL_PICKER_TITLE = "Wähl einen Raum aus";

    /// <summary>
    /// Display names in the same order as the EN then GE string groups above.
    /// </summary>
    public static readonly String[] languageText = { "English", "German" };

    public static String HIDDEN_DESC;
    public static String COLOR_DESC;
    public static String COUNT_DESC;
    public static String PLAY_BTN;
    public static String LEVEL_PICKER_TITLE;

    /// <summary>
    /// LanguageObject.Select writes the chosen language string here, next to saving it through
    /// PreferenceManager.
    /// </summary>
    public static String language;
}
