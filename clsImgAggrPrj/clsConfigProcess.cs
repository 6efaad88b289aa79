using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Loads and saves the configuration files of the exe folder (XML, XmlSerializer) and answers the
    /// look-ups on them. Files: System.xml, Facility.xml, Detector.xml, Calibrant.xml, Config.xml;
    /// calibrations are *.cal files of the same kind. A load that fails leaves the held data as it was
    /// and returns false with ErrMsg.
    /// </summary>
    public class clsConfigProcess
    {
        private const string FILE_SYSTEM = "System.xml";
        private const string FILE_FACILITY = "Facility.xml";
        private const string FILE_DETECTOR = "Detector.xml";
        private const string FILE_CALIBRANT = "Calibrant.xml";
        private const string FILE_CONFIG = "Config.xml";
        private static readonly string[] CONFIG_FILES = { FILE_SYSTEM, FILE_FACILITY, FILE_DETECTOR, FILE_CALIBRANT, FILE_CONFIG };

        // display text of emOutputType 0..8 (.dat "# 1st. Column:" / "# X axis OutputType:"); the first
        // eight are the selectable output types
        private static readonly string[] OUTPUT_TYPE_TEXT = { "Q [A-1]", "Q [nm-1]", "S [A-1]", "S [nm-1]", "d [A]", "d [nm]", "2Theta [degree]", "r [mm]", "Slope" };
        private const int OUTPUT_TYPE_COMBO = 8;

        private static readonly Dictionary<Type, XmlSerializer> m_dicSerializer = new Dictionary<Type, XmlSerializer>();

        public clsConfig CONFIG_INFO;                   // user/measurement config (Config.xml)
        public clsSystemSetting SYSTEM_INFO;            // System.xml
        public clsFacilityInfo FACILITY_INFO;           // Facility.xml
        public clsDetectorInfo DETECTOR_INFO;           // Detector.xml
        public clsCalibrantInfo CALIBRANT_INFO;         // Calibrant.xml
        public clsCalibrationInfo CALIBRATION_INFO;     // last calibration (.cal)
        public object[] CONFIG_OUTPUT_TYPE;             // output type combo items, index = (int)emOutputType
        public string CODE_CUSTOM;                      // code of the user-sized detector model
        public string ErrMsg;                           // last load/save error

        public clsConfigProcess()
        {
            CONFIG_INFO = new clsConfig();
            SYSTEM_INFO = new clsSystemSetting();
            FACILITY_INFO = new clsFacilityInfo();
            DETECTOR_INFO = new clsDetectorInfo();
            CALIBRANT_INFO = new clsCalibrantInfo();
            CALIBRATION_INFO = new clsCalibrationInfo();
            CONFIG_OUTPUT_TYPE = OUTPUT_TYPE_TEXT.Take(OUTPUT_TYPE_COMBO).ToArray<object>();
            CODE_CUSTOM = "CUSTOM";
            ErrMsg = "";
        }

        /// <summary>
        /// Deep copy of all loaded configuration.
        /// </summary>
        public clsConfigProcess Clone()
        {
            clsConfigProcess ret = new clsConfigProcess();
            ret.CONFIG_INFO = CONFIG_INFO?.Clone();
            ret.SYSTEM_INFO = copyObject(SYSTEM_INFO);
            ret.FACILITY_INFO = copyObject(FACILITY_INFO);
            ret.DETECTOR_INFO = copyObject(DETECTOR_INFO);
            ret.CALIBRANT_INFO = copyObject(CALIBRANT_INFO);
            ret.CALIBRATION_INFO = copyObject(CALIBRATION_INFO);
            ret.CONFIG_OUTPUT_TYPE = (object[])CONFIG_OUTPUT_TYPE?.Clone();
            ret.CODE_CUSTOM = CODE_CUSTOM;
            ret.ErrMsg = ErrMsg;
            return ret;
        }

        #region files

        /// <summary>
        /// Renames a config file whose name differs from the expected one only in letter case, and checks
        /// that every config file is in folder once. False with ErrMsg on a duplicate or missing file.
        /// </summary>
        public bool fixSpell(string folder)
        {
            ErrMsg = "";
            string dir = localPath(folder);
            if (!Directory.Exists(dir))
            {
                ErrMsg = "Folder not found: " + folder;
                return false;
            }

            string[] arrNames = Directory.GetFiles(dir).Select(Path.GetFileName).ToArray();
            foreach (string name in CONFIG_FILES)
            {
                string[] arrSame = arrNames.Where(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase)).ToArray();
                if (arrSame.Length == 0)
                {
                    ErrMsg += "Config file not found: " + Path.Combine(dir, name) + "\r\n";
                }
                else if (arrSame.Length > 1)
                {
                    ErrMsg += "Duplicate config files: " + string.Join(", ", arrSame) + "\r\n";
                }
                else if (arrSame[0] != name)
                {
                    try
                    {
                        File.Move(Path.Combine(dir, arrSame[0]), Path.Combine(dir, name));
                    }
                    catch (Exception ex)
                    {
                        ErrMsg += "Could not rename " + arrSame[0] + " to " + name + ": " + ex.Message + "\r\n";
                    }
                }
            }
            return ErrMsg.Length == 0;
        }

        public bool loadSystem(string folder)
        {
            clsSystemSetting c = null;
            if (!load(Path.Combine(localPath(folder), FILE_SYSTEM), ref c)) return false;
            SYSTEM_INFO = c;
            return true;
        }

        public void saveSystem(string folder)
        {
            save(Path.Combine(localPath(folder), FILE_SYSTEM), SYSTEM_INFO);
        }

        public bool loadFacility(string folder)
        {
            clsFacilityInfo c = null;
            if (!load(Path.Combine(localPath(folder), FILE_FACILITY), ref c)) return false;
            FACILITY_INFO = c;
            return true;
        }

        public bool loadDetector(string folder)
        {
            clsDetectorInfo c = null;
            if (!load(Path.Combine(localPath(folder), FILE_DETECTOR), ref c)) return false;
            DETECTOR_INFO = c;
            return true;
        }

        public bool loadCalibrant(string folder)
        {
            clsCalibrantInfo c = null;
            if (!load(Path.Combine(localPath(folder), FILE_CALIBRANT), ref c)) return false;
            CALIBRANT_INFO = c;
            return true;
        }

        public bool loadConfig(string folder)
        {
            clsConfig c = null;
            if (!load(Path.Combine(localPath(folder), FILE_CONFIG), ref c)) return false;
            CONFIG_INFO = c;
            return true;
        }

        public bool saveConfig(string folder)
        {
            return save(Path.Combine(localPath(folder), FILE_CONFIG), CONFIG_INFO);
        }

        public bool loadCalibration(string file)
        {
            clsCalibrationInfo c = null;
            if (!load(localPath(file), ref c)) return false;
            CALIBRATION_INFO = c;
            return true;
        }

        public bool saveCalibration(string file)
        {
            return save(localPath(file), CALIBRATION_INFO);
        }

        /// <summary>
        /// Takes the calibration's geometry and detector into the config.
        /// </summary>
        public void setConfCali()
        {
            clsCalibrationInfo cal = CALIBRATION_INFO;
            CONFIG_INFO.Center = cal.Center;
            CONFIG_INFO.WaveLength = cal.WaveLength;
            CONFIG_INFO.Distance = cal.Distance;
            CONFIG_INFO.SlopeH = cal.SlopeH;
            CONFIG_INFO.SlopeV = cal.SlopeV;
            CONFIG_INFO.Calibrant = cal.Calibrant;
            CONFIG_INFO.FileType = cal.FileType;
            CONFIG_INFO.DetectorType = cal.DetectorType;
            CONFIG_INFO.ImgExtension = cal.ImgExtension;
            CONFIG_INFO.PixWidth = cal.PixWidth;
            CONFIG_INFO.PixHeight = cal.PixHeight;
            CONFIG_INFO.ImgWidth = cal.ImgWidth;
            CONFIG_INFO.ImgHeight = cal.ImgHeight;
        }

        private bool load<T>(string path, ref T result) where T : class
        {
            ErrMsg = "";
            if (!File.Exists(path))
            {
                ErrMsg = "File not found: " + path;
                return false;
            }
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    result = (T)getSerializer(typeof(T)).Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                ErrMsg = "Could not read " + path + ": " + ex.Message + (ex.InnerException != null ? " " + ex.InnerException.Message : "");
                return false;
            }
            return true;
        }

        private bool save(string path, object obj)
        {
            ErrMsg = "";
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
                using (XmlWriter w = XmlWriter.Create(path, settings))
                {
                    getSerializer(obj.GetType()).Serialize(w, obj);
                }
            }
            catch (Exception ex)
            {
                ErrMsg = "Could not write " + path + ": " + ex.Message + (ex.InnerException != null ? " " + ex.InnerException.Message : "");
                return false;
            }
            return true;
        }

        // path with '\' separators turned into this system's separator
        private static string localPath(string path)
        {
            return (path ?? "").Replace('\\', Path.DirectorySeparatorChar);
        }

        private static XmlSerializer getSerializer(Type type)
        {
            lock (m_dicSerializer)
            {
                XmlSerializer xs;
                if (!m_dicSerializer.TryGetValue(type, out xs))
                {
                    xs = new XmlSerializer(type);
                    m_dicSerializer.Add(type, xs);
                }
                return xs;
            }
        }

        /// <summary>
        /// Deep copy of an XML-serialisable object (null stays null).
        /// </summary>
        internal static T copyObject<T>(T obj)
        {
            if (obj == null) return obj;
            XmlSerializer xs = getSerializer(obj.GetType());
            using (MemoryStream ms = new MemoryStream())
            {
                xs.Serialize(ms, obj);
                ms.Position = 0;
                return (T)xs.Deserialize(ms);
            }
        }

        #endregion

        #region look-ups

        public bool getFacilityInfo(string key, emFacilitySearch searchBy, ref clsFacility facility)
        {
            foreach (clsFacility f in FACILITY_INFO.Facility)
            {
                if (key == (searchBy == emFacilitySearch.Id ? f.Id : f.Name))
                {
                    facility = f;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counter column by Id (No and its spellings) or by Name (the others), searched in the config's
        /// facility first, then in the others.
        /// </summary>
        public bool getCounterFileInfo(string key, emCounterFileSearch searchBy, ref clsCounterFile counter)
        {
            string sFacilityId = CONFIG_INFO.FacilityId;
            foreach (clsFacility f in FACILITY_INFO.Facility.OrderBy(f => f.Id == sFacilityId ? 0 : 1))
            {
                foreach (clsCounterFile c in f.CounterFile)
                {
                    if (key == (searchBy == emCounterFileSearch.No ? c.Id : c.Name))
                    {
                        counter = c;
                        return true;
                    }
                }
            }
            return false;
        }

        public bool getCounterFileInfoToColName(string facilityId, string columnName, ref clsCounterFile counter)
        {
            clsFacility f = null;
            if (!getFacilityInfo(facilityId, emFacilitySearch.Id, ref f)) return false;
            int i = f.indexOfCounterFileToName(columnName);
            if (i < 0) return false;
            counter = f.CounterFile[i];
            return true;
        }

        /// <summary>
        /// Id of the counter column columnName of the facility, "" if none.
        /// </summary>
        public string getCounterFileId(string facilityId, string columnName)
        {
            clsCounterFile c = null;
            return getCounterFileInfoToColName(facilityId, columnName, ref c) ? c.Id : "";
        }

        /// <summary>
        /// Separator of a facility's counter file: TAB, COMMA, SPACE, SEMICOLON or the character itself.
        /// </summary>
        public bool getCountFileSplit(string split, ref string splitText, ref char splitChar)
        {
            string s = split ?? "";
            switch (s.Trim().ToUpperInvariant())
            {
                case "TAB": case "\\T": s = "\t"; break;
                case "COMMA": s = ","; break;
                case "SPACE": s = " "; break;
                case "SEMICOLON": s = ";"; break;
            }
            if (s.Length != 1)
            {
                ErrMsg = "Unknown counter file separator: " + split;
                return false;
            }
            splitText = s;
            splitChar = s[0];
            return true;
        }

        /// <summary>
        /// File type by Id (Id) or by Id or Name (KEY); null if none.
        /// </summary>
        public clsFileType getFileType(string key, emFileTypeSearch searchBy)
        {
            return DETECTOR_INFO.FileType.Find(t => t.Id == key || (searchBy == emFileTypeSearch.KEY && t.Name == key));
        }

        /// <summary>
        /// Detector model by Id over all file types; null if none.
        /// </summary>
        public clsDetectorType getDetectorType(string id)
        {
            foreach (clsFileType t in DETECTOR_INFO.FileType)
            {
                clsDetectorType d = t.DetectorType.Find(x => x.Id == id);
                if (d != null) return d;
            }
            return null;
        }

        /// <summary>
        /// Code of a detector model Id: the part after its last '_' ("PILATUS_CUSTOM" gives "CUSTOM").
        /// </summary>
        public string getDetectorTypeId(string id)
        {
            if (id == null) return "";
            return id.Substring(id.LastIndexOf('_') + 1);
        }

        public bool checkDetectorTypeCustom(string detectorTypeId)
        {
            return getDetectorTypeId(detectorTypeId) == CODE_CUSTOM;
        }

        /// <summary>
        /// Extensions of an extension list (".tif;.cbf" gives ".tif", ".cbf").
        /// </summary>
        public string[] getImgExtension(string key)
        {
            return (key ?? "").Split(';', ',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        public string getCalibrantName(string calibrantId)
        {
            clsCalibrantItem c = CALIBRANT_INFO.Calibrant.Find(x => x.Id == calibrantId);
            return c == null ? "" : c.Name;
        }

        /// <summary>
        /// Display text of an output type ("Q [nm-1]"); "" for none.
        /// </summary>
        public string getOutputType(emOutputType type)
        {
            int i = (int)type;
            return (i >= 0 && i < OUTPUT_TYPE_TEXT.Length) ? OUTPUT_TYPE_TEXT[i] : "";
        }

        /// <summary>
        /// Output type of a display text (inverse of getOutputType); UNKNOWN if none matches.
        /// </summary>
        public emOutputType getOutputTypeToString(string text)
        {
            string s = (text ?? "").Trim();
            for (int i = 0; i < OUTPUT_TYPE_TEXT.Length; i++)
            {
                if (string.Equals(OUTPUT_TYPE_TEXT[i], s, StringComparison.OrdinalIgnoreCase)) return (emOutputType)i;
            }
            return emOutputType.UNKNOWN;
        }

        // process bits of CONFIG_INFO.ProcessAll and clsRangeSpecification.Process
        public bool getPrcIndiv(int processFlags)
        {
            return (processFlags & 1) != 0;
        }

        public bool getPrcAverage(int processFlags)
        {
            return (processFlags & 2) != 0;
        }

        public bool checkSettingType(int settingType, emSettingType item)
        {
            return (settingType & (1 << (int)item)) != 0;
        }

        #endregion
    }
}
