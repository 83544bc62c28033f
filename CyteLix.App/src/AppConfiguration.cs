using System;
using System.Collections.Specialized;
using System.Configuration;

namespace CyteLix.App
{
	/// <summary>
	/// Holds application settings in static fields; every property returns null until Configure has
	/// run, so Configure must be called before any of them is read.
	/// </summary>
	public class AppConfiguration
	{
		private const string GUI_FACTORY = "App.GUIFactory";
		private const string TECH_SUPPORT_SITE = "App.TechSupportSite";
		private const string TEMPLATE_PROJECT_LIST = "App.TemplateProjectList";
		private const string TEMPLATE_FILE_LIST = "App.TemplateFileList";
		private const string TEMPLATE_DIRECTORY = "App.TemplateDirectory";
		private const string HELP_FILE = "App.HelpFile";
		private const string KEY_FILE = "App.KeyFile";
        private const string HKEY_FILE = "App.HKeyFile";

		/// <summary>
		/// Each default is used when its key is missing, when the configuration section is missing,
		/// or when the section cannot be read.
		/// </summary>
		private const string GUI_FACTORY_DEFAULT = "Net";
		private const string TECH_SUPPORT_SITE_DEFAULT = "www.vendor.example";
		private const string TEMPLATE_PROJECT_LIST_DEFAULT = "Templates\\Projects.Config.xml";
		private const string TEMPLATE_FILE_LIST_DEFAULT = "Templates\\Files.Config.xml";
		private const string TEMPLATE_DIRECTORY_DEFAULT = "Templates";
		private const string HELP_FILE_DEFAULT = "App.chm";
		private const string KEY_FILE_DEFAULT = "App.Key.dll";
        private const string HKEY_FILE_DEFAULT = "App.HKey.dll";

		private static string _guiFactory;
		private static string _techSupportSite;
		private static string _templateProjectList;
		private static string _templateFileList;
		private static string _templateDirectory;
		private static string _helpFile;
		private static string _keyFile;
        private static string _hkeyFile;

		/// <summary>
		/// Read a string configuration setting from the configuration database.
		/// </summary>
		/// <param name="settings">Name-value pair collection of configuration settings</param>
		/// <param name="key">The key to read</param>
		/// <param name="defaultValue">If the key is missing the defaultValue is
		/// returned</param>
		/// <returns>The value of the key.</returns>
		public static string ReadSetting(NameValueCollection settings, string key,
			string defaultValue) 
		{
			// Any failure reading the value falls back to the default rather than
			// stopping startup.
			try 
			{
				string value = settings[key];
				return (value == null) ? defaultValue : value;
			} 
			catch 
			{ 
				return defaultValue; 
			}
		}

		/// <summary>
		/// Read a boolean configuration setting from the configuration database.
		/// </summary>
		/// <param name="settings">Name-value pair collection of configuration settings</param>
		/// <param name="key">The key to read</param>
		/// <param name="defaultValue">If the key is missing the defaultValue is
		/// returned</param>
		/// <returns>The value of the key.</returns>
		public static bool ReadSetting(NameValueCollection settings, string key,
			bool defaultValue) 
		{
			try 
			{
				string value = settings[key];
				// Convert.ToBoolean accepts only "True" or "False" (case-insensitive, surrounding
				// spaces allowed); any other text throws and is caught below, giving the default.
				return (value == null) ? defaultValue : Convert.ToBoolean(value);
			} 
			catch 
			{ 
				return defaultValue; 
			}
		}

		/// <summary>
		/// Read an integer configuration setting from the configuration database.
		/// </summary>
		/// <param name="settings">Name-value pair collection of configuration settings</param>
		/// <param name="key">The key to read</param>
		/// <param name="defaultValue">If the key is missing the defaultValue is
		/// returned</param>
		/// <returns>The value of the key.</returns>
		public static int ReadSetting(NameValueCollection settings, string key, int defaultValue)
		{
			try 
			{
				string value = settings[key];
				// Text that is not a valid Int32, such as "abc" or "99999999999", throws and is
				// caught, returning the default.
				return (value == null) ? defaultValue : Convert.ToInt32(value);
			} 
			catch 
			{ 
				return defaultValue; 
			}
		}

		/// <summary>
		/// Load the application configuration from the application configuration database.
		/// </summary>
		public static void Configure()
		{
			NameValueCollection settings;
			try 
			{
				// Reads the "AppConfiguration" section of the application's config file; a missing
				// section returns null, and a malformed one throws and is treated the same way.
				settings = (NameValueCollection)ConfigurationSettings.GetConfig("AppConfiguration");
			} 
			catch 
			{
				settings = null; 
			}
            // With no section, every field takes its default directly instead of going through
            // ReadSetting.
            if (settings == null)
            {
                _guiFactory = GUI_FACTORY_DEFAULT;
                _techSupportSite = TECH_SUPPORT_SITE_DEFAULT;
                _templateProjectList = TEMPLATE_PROJECT_LIST_DEFAULT;
                _templateFileList = TEMPLATE_FILE_LIST_DEFAULT;
                _templateDirectory = TEMPLATE_DIRECTORY_DEFAULT;
                _helpFile = HELP_FILE_DEFAULT;
                _keyFile = KEY_FILE_DEFAULT;
                _hkeyFile = HKEY_FILE_DEFAULT;
            }
            else
            {
                _guiFactory = ReadSetting(settings, GUI_FACTORY, GUI_FACTORY_DEFAULT);
                _techSupportSite = ReadSetting(settings, TECH_SUPPORT_SITE, TECH_SUPPORT_SITE_DEFAULT);
                _templateProjectList = ReadSetting(settings, TEMPLATE_PROJECT_LIST, TEMPLATE_PROJECT_LIST_DEFAULT);
                _templateFileList = ReadSetting(settings, TEMPLATE_FILE_LIST, TEMPLATE_FILE_LIST_DEFAULT);
                _templateDirectory = ReadSetting(settings, TEMPLATE_DIRECTORY, TEMPLATE_DIRECTORY_DEFAULT);
                _helpFile = ReadSetting(settings, HELP_FILE, HELP_FILE_DEFAULT);
                _keyFile = ReadSetting(settings, KEY_FILE, KEY_FILE_DEFAULT);
                _hkeyFile = ReadSetting(settings, HKEY_FILE, HKEY_FILE_DEFAULT);
            }
        }

		/// <summary>
		/// 只读，GUI工厂参数
		/// </summary>
		public static GUIFactory GUIFactory
		{
			get
			{
				// Only "Plain" selects the plain factory; "Net", any other value, or null yields
				// the Net factory. A new factory instance is created on each read.
				switch ( _guiFactory )
				{
					case GUI_FACTORY_DEFAULT:
					{	return new NetGUIFactory();	}
					case "Plain":
					{	return new PlainGUIFactory();	}
					default:
					{	return new NetGUIFactory();	}
				}
			}
		}

		/// <summary>
		/// 只读，技术支持网站
		/// </summary>
		public static string TechSupportSite
		{
			get { return _techSupportSite; }
		}

		/// <summary>
		/// 只读，模板项目列表文件
		/// </summary>
		public static string TemplateProjectList
		{
			get { return _templateProjectList; }
		}

		/// <summary>
		/// 只读，模板文档列表文件
		/// </summary>
		public static string TemplateFileList
		{
			get { return _templateFileList; }
		}

		/// <summary>
		/// 只读，模板文档目录
		/// </summary>
		public static string TemplateDirectory
		{
			get { return _templateDirectory; }
		}

		/// <summary>
		/// 只读，帮助文件
		/// </summary>
		public static string HelpFile
		{
			get { return _helpFile; }
		}

		/// <summary>
		/// 只读，加密文件
		/// </summary>
		public static string KeyFile
		{
			get { return _keyFile; }
		}

        /// <summary>
        /// 只读，高级功能加密文件
        /// </summary>
        public static string HKeyFile
        {
            get { return _hkeyFile; }
        }

        /// <summary>
        /// 只读，系统编号
        /// </summary>
        public static int AppNumber
        {
            get { return 11; }
        }
    }
}
