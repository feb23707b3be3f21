/*
 * Builds lemonbar formatting fragments, such as alignment, arrow separators, clickable buttons and
 * a date/time block, as strings for the main loop to concatenate. Each arrow glyph is preceded by
 * a color switch, so its foreground matches one segment and its background the neighbouring one.
 * The glyphs are private-use characters that need a font able to draw them.
 */
using System;

namespace TopBar{
    public static class StyleElements
    {
        private static string arrowleft = "\uE0B2";

        private static string arrowright = "\uE0B0";

        private static string sepright = "\uE0B1";

        public static string GetArrowRight(string fromColor, string toColor){
			return Colors.GetColor(fromColor, toColor) + arrowright;
        }

        /// <summary>
        /// Colors are swapped relative to GetArrowRight: foreground becomes toColor and background
        /// fromColor, matching a left-pointing glyph's fill.
        /// </summary>
        public static string GetArrowLeft(string fromColor, string toColor){
            return Colors.GetColor(toColor, fromColor) + arrowleft;
        }

        public static string GetSepRight(bool mainBack){
            if(mainBack)
                return Colors.GetColor(Colors.textcolor, Colors.maincolor) + sepright;

            return Colors.GetColor(Colors.textcolor, Colors.backcolor) + sepright;
        }

        /// <summary>
        /// Any value other than "right" or "center", including null, gives left alignment.
        /// </summary>
        public static string Align(string position){
            switch (position){
                case "right":
                    return "%{r}";
                case "center":
                    return "%{c}";
            }

            return "%{l}";
        }

        public static string AddRightAlignButton(string cmdName, string UIName){
			// %{A:cmd:} makes the text clickable, and lemonbar prints cmd to stdout when it is
			// clicked.
			return ArrowEncapsulateRight("%{A:" + cmdName + ":} " + UIName + " %{A}");
        }

        public static string AddLeftAlignButton(string cmdName, string UIName){
            return ArrowEncapsulateLeft("%{A:" + cmdName + ":} " + UIName + " %{A}");
        }

        public static string LocalTime(){
            // Date reads M/D/YY and time H:M without zero padding, so 09:05 shows as 9:5. It ends
            // by switching back to bar colors so text after it is not drawn on the main color.
            return Colors.GetColor(Colors.maincolor, Colors.backcolor) + arrowleft + Colors.GetColor(Colors.textcolor, Colors.maincolor) + " " +
            DateTime.Now.Month + "/" + DateTime.Now.Day + "/" + DateTime.Now.Year % 100 + "  " + DateTime.Now.Hour + ":" + DateTime.Now.Minute + "  " + Colors.GetColor(Colors.textcolor, Colors.backcolor);
        }

        public static string SetMonitor(int monitorNumber){
            return "%{" + monitorNumber + "}";
        }

        //Convenience
        public static string ArrowEncapsulateRight(string encap){
            // Wraps encap in a main-color segment with arrows entering and leaving it from the bar
            // background.
            return GetArrowRight(Colors.backcolor, Colors.maincolor) + Colors.GetColor(Colors.textcolor, Colors.maincolor) + encap + GetArrowRight(Colors.maincolor, Colors.backcolor);
        }

        //Convenience
        public static string ArrowEncapsulateLeft(string encap){
            return GetArrowLeft(Colors.backcolor, Colors.maincolor) + Colors.GetColor(Colors.textcolor, Colors.maincolor) + encap + GetArrowLeft(Colors.maincolor, Colors.backcolor);
        }
    }
}
