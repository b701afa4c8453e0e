/*
 * Declares a custom attribute whose constructor stores one string in the public Text field.
 */
using System;

namespace FrameWork.Versions.Base.CLR
{
    public class Desc_Attr : Attribute
    {
        public string Text;

        public Desc_Attr(string text) { Text = text; }
    }
}
