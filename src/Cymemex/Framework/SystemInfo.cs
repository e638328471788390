 /*
  * Exposes static, read-only device and build information. The two version properties pass
  * straight through to UniVersionManager on every read. DeviceName and OSVersion read
  * UnityEngine.SystemInfo once and cache the value in a static field, querying again only while
  * the cached value is null or empty. This class's name hides UnityEngine.SystemInfo here, so that
  * type is written fully qualified.
  */
 namespace Cymemex.Framework
{
    using UnityEngine;

    /**
     * 端末の情報を収集するクラス。
     */
    public class SystemInfo
    {
        public SystemInfo()
        {
        }

        /**
         * バージョン情報の取得
         * @return string バージョン情報（version.txt に記載してあるもの）
         */
        public static string VersionName
        {
            get
            {
                return UniVersionManager.GetVersion();
            }
        }

        /**
         * バージョン情報の取得
         * @return string  バージョン情報（version.txt に記載してあるもの）
         */
        public static string VersionCode
        {
            get
            {
                return UniVersionManager.GetBuildVersion();
            }
        }

        private static string _deviceName;

        /**
         * デバイス名の取得
         * @return string  デバイス名
         */
        public static string DeviceName
        {
            get
            {
                if (string.IsNullOrEmpty(_deviceName))
                {
                    _deviceName = UnityEngine.SystemInfo.deviceModel;
                }

                return _deviceName;
            }
        }

        private static string _osVersion;
        /**
         * OSバージョンの取得
         * @return string  OSバージョン
         */
        public static string OSVersion 
        {
            get
            {
                if (string.IsNullOrEmpty(_osVersion))
                {
                    _osVersion = UnityEngine.SystemInfo.operatingSystem;
                }

                return _osVersion;
            }
        }
    }
}
