/*
 * Holds the master data tables and the user record, and answers the scene hooks that Core calls.
 * The first OnSceneStart call, which Core.Start makes with a null scene name, builds every Db from
 * its resource path, creates and loads the user, fixes nowDate and sets IsDbLoadEnd so that later
 * calls skip the loading. On each scene change Core calls OnBeforeSceneEnd, which saves the user,
 * then OnPreSceneStart, then OnSceneStart, which shows or hides the common header. Alongside these
 * are helpers for the time of day, a weighted random draw and parsing a Vector3 string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Cymemex.Framework
{
    public class AppMain : MonoBehaviour
    {
        public Db SoundDb;
        public Db ItemDataDb;
        public Db CharacterDb;
        public Db WordMessageDb;
        public Db AlbumDb;
        public Db AreaDb;
        public Db EventDb;
        public Db HowToPlayDb;
        public Db TutorialDb;
        public Db PayItemDb;

        private const string SoundDbFilePath = @"Db/mst_sound";
        private const string ItemDbFilePath = @"Db/mst_item";
        private const string CharacterDbFilePath = @"Db/mst_character";
        private const string WordMessageDbFilePath = @"Db/mst_word_message";
        private const string AlbumDbFilePath = @"Db/mst_album";
        private const string AreaDbFilePath = @"Db/mst_area";
        private const string EventDbFilePath = @"Db/mst_event";
        private const string HowToPlayDbFilePath = @"Db/how_to_play_data";
        private const string TutorialDbFilePath = @"Db/tutorial_data";
        private const string PayItemDbFilePath = @"Db/mst_pay_item";

        [SerializeField] User _user;
        public User user
        {
            get { return _user; }
            private set { _user = value; }
        }

        public bool IsDbLoadEnd { get; private set; }

        /// <summary>
        /// Scenes in which the common header is hidden; names must match exactly, and a null name
        /// (the startup call) hides the header as well.
        /// </summary>
        List<string> HideHeaderSceneNameList = new List<string> { "SceneSplash", "SceneAdventur", "Camera", "SceneDebug" };

        /// <summary>今の時間帯を示す</summary>
        public AppDefine.Date nowDate = AppDefine.Date.None;

        public virtual void OnBeforeSceneEnd(string sceneName)
        {
            // Runs before every scene change, so the user is saved each time; the save is skipped
            // while user is null.
            if (user != null) user.Save();
        }

        public virtual IEnumerator OnPreSceneStart(string sceneName)
        {
            yield break;
        }

        public virtual IEnumerator OnSceneStart(string sceneName)
        {
            // A null name marks the startup call from Core.Start; calls for real scene changes
            // pass a name and never reload the tables.
            if (sceneName == null)
            {
                if (IsDbLoadEnd == false)
                {
                    LoadPayItemDb();
                    LoadSoundDb();
                    LoadCharacterDb();
                    LoadWordMessagerDb();
                    LoadItemDb();
                    LoadAlbumDb();
                    LoadAreaDb();
                    LoadEventDb();
                    LoadTutorialDb();
                    LoadHowToPlayDb();
                    // InitUser sets a fresh User first, and LoadUser then replaces it with
                    // whatever User.Load returns.
                    InitUser();
                    LoadUser();
                    // Set only here, once, at startup; nothing in this class refreshes it on later
                    // scene changes.
                    nowDate = GetNowDate();
                    IsDbLoadEnd = true;
                }
            }

            if (HideHeaderSceneNameList.Contains(sceneName) || sceneName == null)
            {
                CommonHeader.I.SetActive(false);
            }
            else
            {
                CommonHeader.I.SetActive(true);
            }

            yield break;
        }

        /// <summary>
        /// ユーザーのロード
        /// </summary>
        public void LoadUser()
        {
            user = User.Load();
        }

        public void LoadUser(string json)
        {
            user = User.Load(json);
        }

        /// <summary>
        /// ユーザー情報を初期化
        /// </summary>
        public void InitUser()
        {
            user = new User();
        }

        void LoadSoundDb()
        {
            SoundDb = new Db(SoundDbFilePath);
        }

        void LoadItemDb()
        {
            ItemDataDb = new Db(ItemDbFilePath);
        }

        void LoadCharacterDb()
        {
            CharacterDb = new Db(CharacterDbFilePath);
        }

        void LoadWordMessagerDb()
        {
            WordMessageDb = new Db(WordMessageDbFilePath);
        }

        void LoadAlbumDb()
        {
            AlbumDb = new Db(AlbumDbFilePath);
        }

        void LoadAreaDb()
        {
            AreaDb = new Db(AreaDbFilePath);
        }

        void LoadEventDb()
        {
            EventDb = new Db(EventDbFilePath);
        }

        void LoadHowToPlayDb()
        {
            HowToPlayDb = new Db(HowToPlayDbFilePath);
        }

        void LoadTutorialDb()
        {
            TutorialDb = new Db(TutorialDbFilePath);
        }

        void LoadPayItemDb()
        {
            PayItemDb = new Db(PayItemDbFilePath);
        }

        /// <summary>
        /// 今どっちか（AppDefine.Date）
        /// </summary>
        public AppDefine.Date GetNowDate()
        {
            // When the debug date is enabled it wins, so the time of day can be forced; otherwise
            // it comes from the local clock.
            return DebugManager.DebugDate.IsDebugDate ? DebugManager.DebugDate.DebugDate : GetIntDate(System.DateTime.Now);
        }

        /// <summary>
        /// 指定時刻がどっちか（AppDefine.Date）
        /// </summary>
        public AppDefine.Date GetIntDate(System.DateTime time)
        {
            // The time becomes a zero-padded "HH:mm:ss" string, so comparing strings follows clock
            // order; for example 09:30:00 falls in the first range and gives Morning, and 20:15:00
            // gives Night; None is returned only if no range matches.
            var date = AppDefine.Date.None;
            // 指定時刻を取得
            var now = time.ToString("HH:mm:ss");

            // 朝 6～15 昼 15～19 夜19～6
            if (now.CompareTo("06:00:00") >= 0 && now.CompareTo("14:59:59") <= 0)
            {
                date = AppDefine.Date.Morning;
            }
            else if (now.CompareTo("15:00:00") >= 0 && now.CompareTo("18:59:59") <= 0)
            {
                date = AppDefine.Date.Evening;
            }
            else if (now.CompareTo("19:00:00") >= 0 && now.CompareTo("23:59:59") <= 0
                     || now.CompareTo("00:00:00") >= 0 && now.CompareTo("5:59:59") <= 0)
            {
                date = AppDefine.Date.Night;
            }
            return date;
        }


        /// <summary>
        /// 抽選結果を取得する
        /// </summary>
        /// <returns>The lottary result.</returns>
        /// <param name="LotList">Lot list.</param>
        public T GetLottaryResult<T>(Dictionary<T, int> LotList)
        {
            // Weighted draw: val lies in [0, sum of weights) and the first key, in shuffled order,
            // whose running total passes val wins, so each key's chance is its weight over the
            // sum. Example {A:1, B:3}: the sum is 4; with order B, A and val 2, the total 3 > 2
            // gives B. If every weight is 0, val is 0, the total never passes it, and the last key
            // in the shuffled order is returned.
            int val = Random.Range(0, LotList.Values.Sum());
            T[] keyArray = new T[LotList.Keys.Count];
            LotList.Keys.CopyTo(keyArray, 0);
            // Ordering by a new Guid per key shuffles the keys; the chances stay the same whatever
            // the order.
            var randomArray = keyArray.OrderBy(i => System.Guid.NewGuid()).ToArray();
            T key = keyArray[0];
            int total = 0;
            for (int i=0; i < randomArray.Length; i++)
            {
                total += LotList[randomArray[i]];
                // key is set before the test, so if the loop ends without breaking, the last key
                // it examined is returned.
                key = randomArray[i];
                if (total > val)
                {
                    break;
                }
            }
            return key;
        }

        /// <summary>
        /// Expects the Vector3.ToString form "(x, y, z)", with dots for decimals. The parentheses are
        /// stripped and float.Parse runs with the invariant culture.
        /// </summary>
        public static Vector3 StringToVecto3(string str)
        {
            // Example: "(1.5, 2, -3)" splits into "(1.5", " 2" and " -3)"; the leading spaces are
            // accepted by float.Parse, and a string with fewer than three parts fails on the
            // indexing.
            string[] dim = str.Split(',');
            Vector3 vec = new Vector3(float.Parse(dim[0].Replace("(", string.Empty), CultureInfo.InvariantCulture), float.Parse(dim[1], CultureInfo.InvariantCulture), float.Parse(dim[2].Replace(")", string.Empty), CultureInfo.InvariantCulture));
            return vec;
        }
    }
}
