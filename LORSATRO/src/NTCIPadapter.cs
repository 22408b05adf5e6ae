/*
 * processNTCIPcommand matches the incoming OID by exact string equality and picks either a section
 * and key in the settings file or a value from the controller snapshot. refreshParams sends a
 * request and spins until MTool_ParametersProcessed or MTool_Error sets responseReceived, so each
 * numFonts query waits for a round trip. Unhandled OIDs and any command other than GET yield an
 * empty string.
 */
using System;
using System.IO;

namespace LORSATRO
{
    /// <summary>
    /// Answers sign-object GET queries from a local settings file, and a parameter snapshot fetched
    /// through LORSATROController.
    /// </summary>
    public class NTCIPadapter
    {
        /// <summary>
        /// Static and reassigned by each constructor, so all instances read the file chosen by the
        /// adapter constructed last.
        /// </summary>
        public static string iniPath;
        LORSATROController mTool;
        /// <summary>
        /// Only GET_COMMAND is acted on; SET_COMMAND and any other value reach the final empty
        /// return.
        /// </summary>
        public static int GET_COMMAND = 0;
        public static int SET_COMMAND = 1;
        /// <summary>
        /// The last snapshot from the controller. It is null before the first reply and after any
        /// error, and null makes refreshParams ask for a full set rather than an update.
        /// </summary>
        private Parametri_v2 currParams = null;
        /// <summary>
        /// These strings are compared exactly against the incoming oid, so an oid carrying an extra
        /// suffix such as .0 does not match any of them.
        /// </summary>
        public const string OID_dmsSignAccess = "1.3.6.1.4.1.1206.4.2.3.1.1";
        public const string OID_dmsSignType = "1.3.6.1.4.1.1206.4.2.3.1.2";
        public const string OID_dmsSignHeight = "1.3.6.1.4.1.1206.4.2.3.1.3";
        public const string OID_dmsSignWidth = "1.3.6.1.4.1.1206.4.2.3.1.4";
        public const string OID_dmsHorizontalBorder = "1.3.6.1.4.1.1206.4.2.3.1.5";
        public const string OID_dmsVerticalBorder = "1.3.6.1.4.1.1206.4.2.3.1.6";
        public const string OID_dmsLegend = "1.3.6.1.4.1.1206.4.2.3.1.7";
        public const string OID_dmsBeaconType = "1.3.6.1.4.1.1206.4.2.3.1.8";
        public const string OID_dmsSignTechnology = "1.3.6.1.4.1.1206.4.2.3.1.9";
        public const string OID_vmsCharacterHeightPixels = "1.3.6.1.4.1.1206.4.2.3.2.1";
        public const string OID_vmsCharacterWidthPixels = "1.3.6.1.4.1.1206.4.2.3.2.2";
        public const string OID_vmsSignHeightPixels = "1.3.6.1.4.1.1206.4.2.3.2.3";
        public const string OID_vmsSignWidthPixels = "1.3.6.1.4.1.1206.4.2.3.2.4";
        public const string OID_vmsHorizontalPitch = "1.3.6.1.4.1.1206.4.2.3.2.5";
        public const string OID_vmsVerticalPitch = "1.3.6.1.4.1.1206.4.2.3.2.6";
        public const string OID_monochromeColor = "1.3.6.1.4.1.1206.4.2.3.2.7";
        public const string OID_dmsMessageMemoryType = "1.3.6.1.4.1.1206.4.2.3.5.8.1.1";
        public const string OID_dmsMessageNumber = "1.3.6.1.4.1.1206.4.2.3.5.8.1.2";
        public const string OID_dmsMessageMultiString = "1.3.6.1.4.1.1206.4.2.3.5.8.1.3";
        public const string OID_dmsMessageOwner = "1.3.6.1.4.1.1206.4.2.3.5.8.1.4";
        public const string OID_dmsMessageCRC = "1.3.6.1.4.1.1206.4.2.3.5.8.1.5";
        public const string OID_dmsMessageBeacon = "1.3.6.1.4.1.1206.4.2.3.5.8.1.6";
        public const string OID_dmsMessagePixelService = "1.3.6.1.4.1.1206.4.2.3.5.8.1.7";
        public const string OID_dmsMessageRunTimePriority = "1.3.6.1.4.1.1206.4.2.3.5.8.1.8";
        public const string OID_dmsMessageStatus = "1.3.6.1.4.1.1206.4.2.3.5.8.1.9";
        public const string OID_dmsValidateMessageError = "1.3.6.1.4.1.1206.4.2.3.5.9";
        public const string OID_dmsControlMode = "1.3.6.1.4.1.1206.4.2.3.6.1";
        public const string OID_dmsSWReset = "1.3.6.1.4.1.1206.4.2.3.6.2";
        public const string OID_dmsActivateMessage = "1.3.6.1.4.1.1206.4.2.3.6.3";
        public const string OID_dmsMessageTimeRemaining = "1.3.6.1.4.1.1206.4.2.3.6.4";
        public const string OID_dmsMsgTableSource = "1.3.6.1.4.1.1206.4.2.3.6.5";
        public const string OID_dmsMsgRequesterID = "1.3.6.1.4.1.1206.4.2.3.6.6";
        public const string OID_dmsMsgSourceMode = "1.3.6.1.4.1.1206.4.2.3.6.7";
        public const string OID_dmsShortPowerRecoveryMessage = "1.3.6.1.4.1.1206.4.2.3.6.8";
        public const string OID_dmsLongPowerRecoveryMessage = "1.3.6.1.4.1.1206.4.2.3.6.9";
        public const string OID_dmsShortPowerLossTime = "1.3.6.1.4.1.1206.4.2.3.6.10";
        public const string OID_dmsResetMessage = "1.3.6.1.4.1.1206.4.2.3.6.11";
        public const string OID_dmsCommunicationsLossMessage = "1.3.6.1.4.1.1206.4.2.3.6.12";
        public const string OID_dmsTimeCommLoss = "1.3.6.1.4.1.1206.4.2.3.6.13";
        public const string OID_dmsPowerLossMessage = "1.3.6.1.4.1.1206.4.2.3.6.14";
        public const string OID_dmsEndDurationMessage = "1.3.6.1.4.1.1206.4.2.3.6.15";
        public const string OID_numFonts = "1.3.6.1.4.1.1206.4.2.3.3.1";
        public const string OID_fontTable = "1.3.6.1.4.1.1206.4.2.3.3.2";
        public const string OID_fontIndex = "1.3.6.1.4.1.1206.4.2.3.3.2.1.1";
        public const string OID_fontNumber = "1.3.6.1.4.1.1206.4.2.3.3.2.1.2";
        public const string OID_fontName = "1.3.6.1.4.1.1206.4.2.3.3.2.1.3";
        public const string OID_fontHeight = "1.3.6.1.4.1.1206.4.2.3.3.2.1.4";
        public const string OID_fontCharSpacing = "1.3.6.1.4.1.1206.4.2.3.3.2.1.5";
        public const string OID_fontLineSpacing = "1.3.6.1.4.1.1206.4.2.3.3.2.1.6";
        public const string OID_fontVersionID = "1.3.6.1.4.1.1206.4.2.3.3.2.1.7";
        public const string OID_fontStatus = "1.3.6.1.4.1.1206.4.2.3.3.2.1.8";
        public const string OID_maxFontCharacters = "1.3.6.1.4.1.1206.4.2.3.3.3";
        public const string OID_characterTable = "1.3.6.1.4.1.1206.4.2.3.3.4";
        public const string OID_characterNumber = "1.3.6.1.4.1.1206.4.2.3.3.4.1.1";
        public const string OID_characterWidth = "1.3.6.1.4.1.1206.4.2.3.3.4.1.2";
        public const string OID_characterBitmap = "1.3.6.1.4.1.1206.4.2.3.3.4.1.3";
        public const string OID_fontMaxCharacterSize = "1.3.6.1.4.1.1206.4.2.3.3.5";
        //--------------------------

        //--------------------------
        //--------------------------
        public volatile bool responseReceived = false;
        //--------------------------

        //--------------------------
        //--------------------------
        public NTCIPadapter(string ipAddr)
        {
            // The controller gets ipAddr, 51812 and 300 as given. Both result handlers are
            // attached here because refreshParams waits for one of them to fire.
            mTool = new LORSATROController(ipAddr, 51812, 300);
            mTool.ParametersProcessed += MTool_ParametersProcessed;
            mTool.Error += MTool_Error;
            // The result is the assembly's folder followed by \OID_static_values, with no file
            // extension.
            iniPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\OID_static_values";
        }
        //--------------------------
        //--------------------------
        public String processNTCIPcommand(String oid, int command)
        {
            // Only a GET is answered; every other command falls through to the empty return.
            if (command == NTCIPadapter.GET_COMMAND)
            {
                // dms sign OIDs read the key of the same name in Configuration, while vms OIDs and
                // monochromeColor read theirs in SignConfiguration, with an empty default.
                // vmsSignHeightPixels, vmsSignWidthPixels, the font table and message OIDs and any
                // unknown OID fall through to the empty string. numFonts first refreshes the
                // snapshot and then reads Fonts in memory under Memory.
                if (oid == OID_dmsSignAccess) return (Utils.GetIniFileString(iniPath, "Configuration", "dmsSignAccess", ""));
                else if (oid == OID_dmsSignType) return (Utils.GetIniFileString(iniPath, "Configuration", "dmsSignType", ""));
                else if (oid == OID_dmsSignHeight) return (Utils.GetIniFileString(iniPath, "Configuration", "dmsSignHeight", ""));
                else if (oid == OID_dmsSignWidth) return (Utils.GetIniFileString(iniPath, "Configuration", "dmsSignWidth", ""));
                else if (oid == OID_dmsHorizontalBorder) return (Utils.GetIniFileString(iniPath, "Configuration", "dmsHorizontalBorder", ""));
                else if (oid == OID_dmsVerticalBorder) return (Utils.GetIniFileString(iniPath, "Configuration", "dmsVerticalBorder", ""));
                else if (oid == OID_dmsLegend) return (Utils.GetIniFileString(iniPath, "Configuration", "dmsLegend", ""));
                else if (oid == OID_dmsBeaconType) return (Utils.GetIniFileString(iniPath, "Configuration", "dmsBeaconType", ""));
                else if (oid == OID_dmsSignTechnology) return (Utils.GetIniFileString(iniPath, "Configuration", "dmsSignTechnology", ""));

                else if (oid == OID_vmsCharacterHeightPixels) return (Utils.GetIniFileString(iniPath, "SignConfiguration", "vmsCharacterHeightPixels", ""));
                else if (oid == OID_vmsCharacterWidthPixels) return (Utils.GetIniFileString(iniPath, "SignConfiguration", "vmsCharacterWidthPixels", ""));
                else if (oid == OID_vmsSignHeightPixels) {/* default value */ }
                else if (oid == OID_vmsSignWidthPixels) {/* default value */ }
                else if (oid == OID_vmsHorizontalPitch) return ( Utils.GetIniFileString(iniPath, "SignConfiguration", "vmsHorizontalPitch", ""));
                else if (oid == OID_vmsVerticalPitch) return (Utils.GetIniFileString(iniPath, "SignConfiguration", "vmsVerticalPitch", ""));
                else if (oid == OID_monochromeColor) return (Utils.GetIniFileString(iniPath, "SignConfiguration", "monochromeColor", ""));

                else if (oid == OID_numFonts) { if (refreshParams()) return(currParams.GetParamValue("Fonts in memory", "Memory")); }
            }
            // Shared result for every unanswered case, including a failed parameter refresh.
            return "";
        }
        //--------------------------
        //--------------------------
        private Boolean refreshParams()
        {
            // Cleared before the request so that a flag left set by an earlier reply cannot end
            // the wait early.
            responseReceived = false;
            // The first call, or the first call after an error, requests the full parameter set;
            // later calls ask the controller to update it.
            if (currParams == null) mTool.requestParameters(false);
            else                    mTool.updateParameters();
            // Spins on the calling thread until a handler sets the flag. Because the field is
            // volatile, each pass re-reads the value written by the handler.
            while (!responseReceived) { }
            // True only when MTool_ParametersProcessed ran last with a non-null snapshot.
            return (currParams != null);
        }
        //--------------------------
        //--------------------------
        private void MTool_Error(string errorMessage, LORSATROController.ErrorCode errorCode = LORSATROController.ErrorCode.UNEXPECTED_ERROR)
        {
            // Dropping the snapshot makes refreshParams return false and forces a full request
            // next time.
            currParams = null;
            responseReceived = true;
        }
        //--------------------------
        //--------------------------
        private void MTool_ParametersProcessed(Parametri_v2 processedParams)
        {
            // The snapshot is stored before the volatile flag is set, so the waiting loop sees it
            // once it exits.
            currParams = processedParams;
            responseReceived = true;
        }
        //--------------------------
    }
}
