/*
 * Writes a string into a UI Text, treating a leading '$' plus one character as a style marker: 'a'
 * sets bold, 'b' italic, and the two characters are dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
public static class FormatExtension {
    internal static void Format(this Text text, string value) {
        if (value.Length > 1 && value[0] == '$') {
            if(value[1] == 'a') {
                text.fontStyle = FontStyle.Bold;
            }
            if (value[1] == 'b') {
                text.fontStyle = FontStyle.Italic;
            }
            value = value.Remove(0,2);
        }
        text.text = value;
    }
}
}
