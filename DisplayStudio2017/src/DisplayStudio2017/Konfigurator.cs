/*
 * Holds program-wide settings in static fields. The field initializers give one set of defaults.
 * Constructing an instance overwrites every field with a second set, including the about-window
 * image, info link, version and encoding name. Code that reads the fields before any instance
 * exists sees the initializer values.
 */
using System;

namespace DisplayStudio2017 {
    class Konfigurator {
        public static bool debugDropDownFlag = false;

        public static bool serialNumFlag = false; 

        // otvaranje DDSv2ButtonEnable 
        public static bool openDDSv2ButtonEnable = false; 

        public static bool testTableRangeCommandsGbEnable = false;

        public static System.Drawing.Bitmap aboutWindowImage = global::DisplayStudio2017.Properties.Resources.DMV_LOGO;

        public static String infoLink = "";

        public static String version = "";
        public static String defaultEnconding = "";
        /// <summary>
        /// Also writes a notice to the console each time an instance is built.
        /// </summary>
        public Konfigurator() {
            debugDropDownFlag = false;
            serialNumFlag = false;
            openDDSv2ButtonEnable = true;
            testTableRangeCommandsGbEnable = false;
            aboutWindowImage = global::DisplayStudio2017.Properties.Resources.daldemex_logo;
            infoLink = "http://www.display-partner.example";

            System.Console.WriteLine("DALDEMEX_TIMING mod je ukljucen !!!");

            version = "1.5";

            defaultEnconding = "Latin 1 (WIN)";
        }
    }
}
