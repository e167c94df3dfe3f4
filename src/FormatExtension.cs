using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Politics {
public static class FormatExtension {
    /// <summary>
    /// A "$a" prefix makes the text bold and "$b" makes it italic; any "$" prefix loses its first
    /// two characters before the text is set.
    /// </summary>
    internal static void Format(this Text text, string a) {
        if (a.Length > 1 && a[0] == '$') {
            if(a[1] == 'a') {
                text.fontStyle = FontStyle.Bold;
            }
            if (a[1] == 'b') {
                text.fontStyle = FontStyle.Italic;
            }
            a = a.Remove(0,2);
        }
        text.text = a;
    }
}
}
