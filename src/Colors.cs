/*
 * Builds lemonbar color-switch commands from hex strings and holds the shared palette that the
 * bar's other builders pass into them.
 */
namespace TopBar{
    public static class Colors
    {
        /**
         * This converts two string colors to the equivalent lemonbar command
         */
        public static string GetColor(string forecolor, string backcolor){
            // Background is set before foreground, and callers pass hex digits without the leading
            // #.
            return "%{B#" + backcolor + "}%{F#" + forecolor + "}";
        }

        public static string maincolor = "FF0087AF";
        public static string textcolor = "FFFFFF";
        public static string backcolor = "33585858";
        public static string offcolor = "999999";
        public static string warncolor = "FFDBA8";
    }
}
