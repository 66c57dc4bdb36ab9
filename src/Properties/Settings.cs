/*
 * Keeps each user setting under its property name in ApplicationSettingsBase's indexer, and every
 * property casts the stored object back to its own type. Values missing from the user's store come
 * from the DefaultSettingValue strings, which the settings system converts to the property type,
 * so "640, 480" becomes a Size of 640 by 480.
 */
namespace TodoTool.Properties {
    using System.Configuration;
    using System.Drawing;

    /// <summary>
    /// User settings kept between runs; FormMain reads them on load and saves them on close.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase {
        /// <summary>
        /// Synchronized wraps the one instance so that reads and writes from several threads take a
        /// lock, and Default hands out only this wrapper.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool NeedToUpgrade {
            get { return (bool)this["NeedToUpgrade"]; }
            set { this["NeedToUpgrade"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("100, 100")]
        public Point FormMainLocation {
            get { return (Point)this["FormMainLocation"]; }
            set { this["FormMainLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("640, 480")]
        public Size FormMainSize {
            get { return (Size)this["FormMainSize"]; }
            set { this["FormMainSize"] = value; }
        }

        /// <summary>
        /// This setting has no DefaultSettingValue, so with nothing stored the getter returns null.
        /// The tests' Start also sets it to null, so readers must allow for that.
        /// </summary>
        [UserScopedSetting]
        public System.Collections.Specialized.StringCollection RecentTodoLists {
            get { return (System.Collections.Specialized.StringCollection)this["RecentTodoLists"]; }
            set { this["RecentTodoLists"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("420")]
        public int LastSidebarSplitterPos {
            get { return (int)this["LastSidebarSplitterPos"]; }
            set { this["LastSidebarSplitterPos"] = value; }
        }

        /// <summary>
        /// These three default to an empty string, not null.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastLoadedTodoList {
            get { return (string)this["LastLoadedTodoList"]; }
            set { this["LastLoadedTodoList"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastFileOpenDirectory {
            get { return (string)this["LastFileOpenDirectory"]; }
            set { this["LastFileOpenDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastFileSaveDialog {
            get { return (string)this["LastFileSaveDialog"]; }
            set { this["LastFileSaveDialog"] = value; }
        }
    }
}
