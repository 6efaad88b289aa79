using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// loads/saves all config files and answers look-ups (facility, detector, counter, calibrant, output type)
    public class clsConfigProcess
    {
        public clsCalibrantInfo CALIBRANT_INFO; // calibrants
        public clsCalibrationInfo CALIBRATION_INFO; // last calibration result
        public string CODE_CUSTOM; // id of the custom detector type
        public clsConfig CONFIG_INFO; // measurement/user config
        public object[] CONFIG_OUTPUT_TYPE; // output-type display names for the combo (index = (int)emOutputType)
        public clsDetectorInfo DETECTOR_INFO; // detector file types/models
        public string ErrMsg; // last load/save error
        public clsFacilityInfo FACILITY_INFO; // facilities (Facility.conf)
        public clsSystemSetting SYSTEM_INFO; // system config
        public bool checkDetectorTypeCustom(string detectorTypeId) => throw null; // true if id is the custom (user-sized) detector type
        public bool checkSettingType(int settingType, emSettingType item) => throw null; // whether the saved setting-type bitmask includes item (which config groups to restore)
        public clsConfigProcess Clone() => throw null; // deep copy of all loaded configuration
        public bool fixSpell(string folder) => throw null; // normalise/repair config file names or keys in folder (legacy spellings)
        public string getCalibrantName(string calibrantId) => throw null; // calibrant display name by id
        public string getCounterFileId(string facilityId, string columnName) => throw null; // counter column id by facility and column name
        public bool getCounterFileInfo(string key, emCounterFileSearch searchBy, ref clsCounterFile counter) => throw null; // find a counter-file column definition by key (id/no/name/file...)
        public bool getCounterFileInfoToColName(string facilityId, string columnName, ref clsCounterFile counter) => throw null; // find counter column by facility and column name
        public bool getCountFileSplit(string split, ref string splitText, ref char splitChar) => throw null; // map a facility split spec ("TAB", ",", "SPACE"...) to string and char separators
        public clsDetectorType getDetectorType(string id) => throw null; // detector model by id/name
        public string getDetectorTypeId(string id) => throw null; // canonical detector type id (CODE_CUSTOM for custom)
        public bool getFacilityInfo(string key, emFacilitySearch searchBy, ref clsFacility facility) => throw null; // find facility by id or name
        public clsFileType getFileType(string key, emFileTypeSearch searchBy) => throw null; // detector file type by id or key
        public string[] getImgExtension(string key) => throw null; // image extensions (".tif" ...) of a file type
        public string getOutputType(emOutputType type) => throw null; // display/header text of an output type (X axis unit name)
        public emOutputType getOutputTypeToString(string text) => throw null; // inverse of getOutputType (parses "# X axis OutputType:" lines); unknown -> UNKNOWN/None
        public bool getPrcAverage(int processFlags) => throw null; // true if the process flag selects "average all" output
        public bool getPrcIndiv(int processFlags) => throw null; // true if the process flag selects individual output
        public bool loadCalibrant(string folder) => throw null; // read calibrant list (name, id, d-spacings) into CALIBRANT_INFO
        public bool loadCalibration(string file) => throw null; // read a calibration result file into CALIBRATION_INFO
        public bool loadConfig(string folder) => throw null; // read the user/measurement config into CONFIG_INFO
        public bool loadDetector(string folder) => throw null; // read detector config (file types -> detector models, pixel sizes) into DETECTOR_INFO
        public bool loadFacility(string folder) => throw null; // read Facility.conf (facilities with counter-file column layout) into FACILITY_INFO
        public bool loadSystem(string folder) => throw null; // read the system config file in folder into SYSTEM_INFO
        public bool saveCalibration(string file) => throw null; // write CALIBRATION_INFO
        public bool saveConfig(string folder) => throw null; // write CONFIG_INFO
        public void saveSystem(string folder) => throw null; // write SYSTEM_INFO
        public void setConfCali() => throw null; // copy CALIBRATION_INFO geometry (centre, wavelength, distance, tilts, detector) into CONFIG_INFO
    }
}
