/*
 * Holds the player's whole save state (points, sound levels, areas with three installation slots
 * each, owned item ids and per-character progress) as Unity-serializable fields, and moves it to
 * and from JSON with JsonUtility. The nested types wrap DateTime and Dictionary so they survive
 * that serializer, and expose private serialized fields through properties. Save writes the same
 * JSON to a file and to a PlayerPrefs backup, but only once the tutorial is complete; Load reads
 * both and keeps whichever carries the later LastSaveDate. Slot lookups walk every slot of every
 * area, and point changes go through SubPoint and AddPoint, which enforce balances and caps.
 */
using Cymemex.Framework;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class User
{
    public static readonly int CurrentVersion = 0;
    /// <summary>
    /// PlayerPrefs key under which Save stores a copy of the JSON and Load reads it back.
    /// </summary>
    private const string BACK_UP_SAVE_KEY = "BACK_UP_SAVE_DEV";

    /// <summary>
    /// DateTime is stored as text, because JsonUtility cannot serialize it. The text uses the
    /// invariant culture's format, so a save reads back whatever the device's culture.
    /// </summary>
    [Serializable]
    public struct DateTimeEx : ISerializationCallbackReceiver
    {
        public string dateTimeText;
        public DateTime dateTime;

        public void OnBeforeSerialize()
        {
            dateTimeText = dateTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public void OnAfterDeserialize()
        {
            // DateTime.Parse throws when the text is null or not a recognisable date.
            dateTime = DateTime.Parse(dateTimeText, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Dictionary that JsonUtility can store, by copying entries into two parallel lists before
    /// serialization and adding them back afterwards.
    /// </summary>
    [Serializable]
    public class DictionaryEx<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TKey> keys;
        [SerializeField]
        private List<TValue> values;

        public DictionaryEx()
        {
        }

        public void OnBeforeSerialize()
        {
            // Keys and Values enumerate in the same order, so keys[i] and values[i] stay a pair.
            this.keys = new List<TKey>(this.Keys);
            this.values = new List<TValue>(this.Values);
        }

        public void OnAfterDeserialize()
        {
            // Pairs up to the shorter list's length are added; extra entries are dropped, existing
            // entries are kept, and a repeated key makes Add throw ArgumentException.
            for (int i = 0, c = Math.Min(this.keys.Count, this.values.Count); i < c; i++)
            {
                this.Add(this.keys[i], this.values[i]);
            }
        }
    }

    /// <summary>
    /// Three separate balances; pay and free_pay are spent together through SumPayPoint, while free
    /// is spent alone.
    /// </summary>
    [Serializable]
    public class Point
    {
        [SerializeField]
        private int free;

        [SerializeField]
        private int pay;

        [SerializeField]
        private int free_pay;

        public int freePoint
        {
            get { return free; }
            set { free = value; }
        }

        public int payPoint
        {
            get { return pay; }
            set { pay = value; }
        }

        public int freePayPoint
        {
            get { return free_pay; }
            set { free_pay = value; }
        }

        public int SumPayPoint
        {
            get
            {
                // With pay 30 and free_pay 50 this gives 80, the amount SubPoint checks for paid
                // spending.
                return pay + free_pay;
            }
        }

        public string DebugString()
        {
            string str = string.Empty;
            str += "PayPoint : " + payPoint + "\n";
            str += "FreePayPoint : " + freePayPoint + "\n";
            str += "FreePoint : " + freePoint + "\n";
            str += "SumPayPoint : " + SumPayPoint + "\n";
            // 1999999998 is the sum of the two 999999999 caps AddPoint puts on the paid counters.
            str += "MAX : " + 1999999998 + "\n";

            return str;
        }
    }

    /// <summary>
    /// A charaId of -1 means the slot holds no character, which GetAppearCharaList relies on.
    /// </summary>
    [Serializable]
    public class InstChara
    {
        [SerializeField]
        private int _charaId = -1;

        [SerializeField]
        private int _eventId = -1;

        [SerializeField]
        private float _appearWaitingTime;

        [SerializeField]
        private float _eventWaitingTime;

        /// <summary>
        /// Both timestamps start at DateTime.MinValue, the default of the wrapped DateTime.
        /// </summary>
        [SerializeField]
        private DateTimeEx _appearTime = new DateTimeEx();

        [SerializeField]
        private DateTimeEx _instTime = new DateTimeEx();

        [SerializeField]
        private bool _isAppear = false;

        public int charaId
        {
            get { return _charaId; }
            set { _charaId = value; }
        }

        public int evenetId
        {
            get { return _eventId; }
            set { _eventId = value; }
        }

        public DateTime appearTime
        {
            get { return _appearTime.dateTime; }
            set { _appearTime.dateTime = value; }
        }

        public DateTime instTime
        {
            get { return _instTime.dateTime; }
            set { _instTime.dateTime = value; }
        }

        public float appearWaitingTime
        {
            get { return _appearWaitingTime; }
            set { _appearWaitingTime = value; }
        }

        public float eventWaitingTime
        {
            get { return _eventWaitingTime; }
            set { _eventWaitingTime = value; }
        }

        public bool isAppear
        {
            get { return _isAppear; }
            set { _isAppear = value; }
        }

    }

    /// <summary>
    /// An itemId of -1 marks an empty slot, so User lookups searching for -1 match the first empty
    /// slot.
    /// </summary>
    [Serializable]
    public class InstItem
    {
        [SerializeField]
        private int _itemId = -1;

        [SerializeField]
        private DateTimeEx _instDate = new DateTimeEx();

        public int itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        public DateTime instDate
        {
            get { return _instDate.dateTime; }
            set { _instDate.dateTime = value; }
        }
    }

    /// <summary>
    /// One slot pairing an item with a character; the two are cleared independently.
    /// </summary>
    [Serializable]
    public class InstallationData
    {
        [SerializeField]
        private InstItem _item = new InstItem();

        [SerializeField]
        private InstChara _chara = new InstChara();

        public void ReleaseItem()
        {
            // Replaces the object rather than resetting fields, so an InstItem reference taken
            // earlier keeps the old id.
            _item = new InstItem();
        }

        public void ReleaseChara()
        {
            // Likewise for the character: a fresh InstChara with ids of -1.
            _chara = new InstChara();
        }

        public InstItem item
        {
            get { return _item; }
            private set { _item = value; }
        }

        public InstChara chara
        {
            get { return _chara; }
            private set { _chara = value; }
        }
    }

    [Serializable]
    public class Area
    {
        /// <summary>
        /// Each area has three installation slots, each an empty InstallationData from the start.
        /// </summary>
        [SerializeField]
        private InstallationData[] _installation = new InstallationData[3];

        [SerializeField]
        private bool _isOpen = false;

        public Area()
        {
            // Areas start closed; the User constructor opens the first two.
            isOpen = false;
            installationData = new InstallationData[] { new InstallationData(), new InstallationData(), new InstallationData() };
        }

        public InstallationData[] installationData
        {
            get { return _installation; }
            private set { _installation = value; }
        }

        public bool isOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }

    }

    /// <summary>
    /// Per-character progress; favorability tops out at 1000, and reaching that cap turns
    /// IsOpenPhoto true.
    /// </summary>
    [Serializable]
    public class CharaData
    {
        [SerializeField]
        private int _talk = 0;

        [SerializeField]
        private int _favorability = 0;

        [SerializeField]
        private List<int> _memories = new List<int>();

        [SerializeField]
        private int _lastEventId = -1;

        public int favorability
        {
            get { return _favorability; }
            set 
            {
                _favorability = value;
                // Only the upper bound is clamped: setting 1200 stores 1000, while a negative
                // value is kept as given.
                if (_favorability > 1000)
                {
                    _favorability = 1000;
                }
            }
        }

        public int talk
        {
            get { return _talk; }
            set { _talk = value; }
        }

        public List<int> memories
        {
            get { return _memories; }
            set { _memories = value; }
        }

        public int lastEventId
        {
            get { return _lastEventId; }
            set { _lastEventId = value; }
        }


        // 写真が解放されているか
        public bool IsOpenPhoto
        {
            get
            {
                return _favorability >= 1000;
            }
        }
    }

    /// <summary>
    /// Sound effect and music levels, both starting at 3; the setters accept any int.
    /// </summary>
    [Serializable]
    public class SoundData
    {
        [SerializeField]
        private int se = 3;

        [SerializeField]
        private int bgm = 3;

        public int seLevel
        {
            get { return se; }
            set { se = value; }
        }

        public int bgmLevel
        {
            get { return bgm; }
            set { bgm = value; }
        }
    }

    
    [SerializeField]
    private int _version;

    [SerializeField]
    private DateTimeEx _lastSaveDate = new DateTimeEx();

    [SerializeField]
    private bool _firstActive;

    [SerializeField]
    private Point _pointData = new Point();

    [SerializeField]
    private SoundData _soundSetting = new SoundData();

    /// <summary>
    /// Its numeric value is used as the index into _areaDataList by GetNowAreaInstList.
    /// </summary>
    [SerializeField]
    private AppDefine.AreaPos _nowArea;

    [SerializeField]
    private List<Area> _areaDataList = new List<Area>();

    /// <summary>
    /// Item ids that IsPurchasedItem searches linearly.
    /// </summary>
    [SerializeField]
    private List<int> _itemDataList = new List<int>();

    [SerializeField]
    private List<CharaData> _charaDataList = new List<CharaData>();

    [SerializeField]
    private bool _isTutorialComp = false;

    public enum PointType
    {
        Free,
        Pay,
        FreePay
    }

    // コンストラクタ
    public User()
    {
        // Areas are addressed by position, matching AppDefine.AreaPos values in GetNowAreaInstList
        // and GetInstallationArea, so the order of these six entries matters.
        AreaDataList = new List<Area>();

        // エリア最大数分追加
        for (int i = 0; i < 6; ++i)
        {
            AreaDataList.Add(new Area());
        }

        // 最初から開放しておくエリア
        AreaDataList[0].isOpen = true;
        AreaDataList[1].isOpen = true;

        // キャラ人数分インスタンスを用意しておく
        for( int i = 0 ; i < Core.I.App.CharacterDb.count ; ++i)
        {
            // GetCharaData indexes this list by charaId, so entry n belongs to character id n.
            CharaDataList.Add(new CharaData());
        }

        // Save writes nothing until this becomes true, so a new save lives only in memory until
        // then.
        this.IsTutorialComp = false;

        this.PointData.freePoint = 0;

        this.PointData.freePayPoint = 0;

        this.PointData.payPoint = 0;
    }



    public int Version
    {
        get { return _version; }
        set { _version = value; }
    }

    /// <summary>
    /// Set by Save just before serializing, and compared by Load to choose between file and backup.
    /// </summary>
    public DateTime LastSaveDate
    {
        get { return _lastSaveDate.dateTime; }
        set { _lastSaveDate.dateTime = value; }
    }

    public bool FirstActive
    {
        get { return _firstActive; }
        set { _firstActive = value; }
    }

    public AppDefine.AreaPos nowArea
    {
        get { return _nowArea; }
        set { _nowArea = value; }
    }

    public bool IsTutorialComp
    {
        get { return _isTutorialComp; }
        set { _isTutorialComp = value; }
    }

    public Point PointData
    {
        get { return _pointData; }
        private set { _pointData = value; }
    }

    public SoundData SoundSetting
    {
        get { return _soundSetting; }
        private set { _soundSetting = value; }
    }

    public List<Area> AreaDataList
    {
        get { return _areaDataList; }
        private set { _areaDataList = value; }
    }

    public List<int> ItemDataList
    {
        get { return _itemDataList; }
        private set { _itemDataList = value; }
    }

    public List<CharaData> CharaDataList
    {
        get { return _charaDataList; }
        private set { _charaDataList = value; }
    }

    // ユーザーの情報を保存
    public void Save()
    {
        // Before the tutorial is complete the call only logs.
        if (IsTutorialComp)
        {
            // The timestamp is set before ToJson so both copies carry it for Load to compare.
            LastSaveDate = DateTime.Now;
            string json = JsonUtility.ToJson(this, true);
            Core.I.file.SaveText("goes_nana_dev.dat", json);
            // The same JSON goes to PlayerPrefs as a backup; PlayerPrefs.Save writes it to disk
            // immediately.
            PlayerPrefs.SetString(BACK_UP_SAVE_KEY, json.ToString());

            PlayerPrefs.Save();
        }
        else
        {
            Debug.Log("Tutorial中のため保存は行われませんでした。");
        }
    }

    // ユーザーの情報を取得
    public static User Load()
    {
        // Reads the primary file and the PlayerPrefs backup; either may be empty.
        string txt = Core.I.file.LoadText("goes_nana_dev.dat");
        string txt2 = PlayerPrefs.GetString(BACK_UP_SAVE_KEY);

        // Without a primary file the backup is used if present, otherwise a new default User is
        // returned.
        if (string.IsNullOrEmpty(txt))
        {
            if (!string.IsNullOrEmpty(txt2))
            {
                Debug.Log("セーブデータが見つからないか、破損していて、バックアップが存在したのでバックアップで起動します。");

                return Load(txt2);
            }
            else
            {
                Debug.logger.LogWarning("DataLoad", "goes_nana.dat が見つからなかった為新規データを作成します。");
                return new User();
            }
        }
        else
        {
            User user = Load(txt);

            if (!string.IsNullOrEmpty(txt2))
            {
                User user2 = Load(txt2);

                // Ties favour the file. Bad JSON gives a fresh User whose date is
                // DateTime.MinValue, so an unreadable file loses to any backup saved later than
                // that.
                if (user.LastSaveDate >= user2.LastSaveDate)
                {
                    return user;
                }

                Debug.Log("セーブデータが見つからないか、破損していて、バックアップが存在したのでバックアップで起動します。");
                return user2;
            }
            else
            {
                return user;
            }
        }
    }

    /// <summary>
    /// Never returns null: a null result or any exception from JsonUtility yields a new default
    /// User.
    /// </summary>
    public static User Load(string json)
    {
        try
        {
            User user = JsonUtility.FromJson<User>(json);

            if (user == null)
            {
                return new User();
            }

            return user;
        }
        catch (Exception)
        {
            return new User();
        }
    }

    public void Delete()
    {
        // Removes both the file and the backup key; this in-memory object is left unchanged, so a
        // later Save writes it again.
        Core.I.file.Delete("goes_nana_dev.dat");
        PlayerPrefs.DeleteKey(BACK_UP_SAVE_KEY);

        PlayerPrefs.Save();
    }

    // ポイントを初期化
    public void InitByDefaultData()
    {
        // Only the three point balances are reset; areas, items and character data stay as they
        // are.
        PointData.freePoint = 0;
        PointData.payPoint = 0;
        PointData.freePayPoint = 0;
    }

    // 購入済みアイテムか
    public bool IsPurchasedItem( int itemId )
    {
        return ItemDataList.Contains( itemId );
    }

    // 設置アイテムか
    public bool IsInstallation( int itemId )
    {
        // Walks every slot of every area; with itemId -1 it matches the first empty item slot.
        foreach( Area area in AreaDataList )
        {
            foreach( InstallationData inst in area.installationData )
            {
                if( inst.item.itemId == itemId )
                {
                    return true;
                }
            }
        }

        return false;
    }

    // 現在エリアの設置アイテム情報
    public InstallationData[] GetNowAreaInstList()
    {
        // nowArea's numeric value is the list index, so the area order from the constructor must
        // match AreaPos.
        return AreaDataList[(int)nowArea].installationData;
    }

    // どのエリアに設置されているか
    public AppDefine.AreaPos GetInstallationArea( int itemId )
    {
        // Each area is paired with its position cast to AreaPos, and the first slot holding itemId
        // decides the answer; AreaPos.None means no slot holds it.
        foreach( var data in AreaDataList.Select( ( a , i ) => new { area = a , idx = (AppDefine.AreaPos)i , } ) )
        {

            foreach( InstallationData inst in data.area.installationData )
            {
                if( inst.item.itemId == itemId )
                {
                    return data.idx;
                }
            }
        }

        return AppDefine.AreaPos.None;
    }

    // 設置されている　キャラIDを抽出
    public List<int> GetAppearCharaList()
    {
        List<int> charaList = new List<int>();

        // 全エリア中検索
        foreach( Area area in AreaDataList )
        {
            // 設置枠
            foreach( InstallationData install in area.installationData )
            {
                // 設置情報有れば
                if( install.chara.charaId > -1 )
                {
                    // A character in several slots is listed once per slot, in area then slot
                    // order.
                    charaList.Add( install.chara.charaId );
                }
            }
        }

        return charaList;
    }

    // 設置データ取得
    public InstallationData GetInstData( int itemId )
    {
        // Returns the slot object itself, so changes made through it alter this User; null when no
        // slot holds the item.
        foreach( var data in AreaDataList.Select( ( a , i ) => new { area = a , idx = (AppDefine.AreaPos)i , } ) )
        {
            foreach( InstallationData inst in data.area.installationData )
            {
                if( inst.item.itemId == itemId )
                {
                    return inst;
                }
            }
        }

        // 見つけられなかった
        return null;
    }

    // 指定した設置位置を空ける
    public void InstallationReleased( int itemId )
    {
        foreach( Area area in AreaDataList )
        {
            foreach( InstallationData inst in area.installationData )
            {
                if( inst.item.itemId == itemId )
                {
                    // Only the first matching slot is emptied, and only its item; a character in
                    // that slot stays.
                    inst.ReleaseItem();
                    return;
                }
            }

        }
    }

    // セーブデータから
    public CharaData GetCharaData( int charaId )
    {
        // Indexes CharaDataList by position, throwing ArgumentOutOfRangeException for ids below 0
        // or at or beyond its count.
        return CharaDataList[charaId];
    }

    // 使用可能か
    public bool SubPoint( PointType type, int value )
    {
        // いきなりで申し訳ないのですが、この指定された数値に対するポイントを減算しています
        switch (type)
        {
            case PointType.Free:
                {// 無課金ポイント
                    // Free points are spent only when the whole amount is available; otherwise
                    // control reaches return false with nothing changed.
                    if (PointData.freePoint >= value)
                    {
                        PointData.freePoint -= value;

                        return true;
                    }
                }
                break;

            case PointType.Pay:
            // Pay and FreePay are handled identically: the check is against the combined paid
            // balance.
            case PointType.FreePay:
                {// 課金ポイント
                    if (PointData.SumPayPoint >= value)
                    {
                        int v = PointData.payPoint;

                        // v is what remains of payPoint; a negative v is the shortfall still to be
                        // taken from freePayPoint.
                        v -= value;

                        if (v >= 0)
                        {
                            PointData.payPoint -= value;
                            Debug.Log(PointData.DebugString());

                            return true;
                        }

                        PointData.payPoint = 0;

                        // Adding the negative shortfall draws it from freePayPoint. With pay 30,
                        // freePay 50 and value 50: v is -20, pay becomes 0 and freePay 30.
                        PointData.freePayPoint += v;

                        Debug.Log(PointData.DebugString());

                        return true;
                    }
                }
                break;
        }
        return false;
    }


    // ポイントを加算
    public void AddPoint( PointType type, int value )
    {
        // この下で無課金/課金ポイントごとに最大値を決めて、それ以上加算できなくしています
        switch (type)
        {
            case PointType.Free:
                {
                    // Each counter is clamped after the addition: free 999999990 plus 20 gives
                    // 1000000010, stored as 999999999.
                    PointData.freePoint += value;

                    if (PointData.freePoint > 999999999)
                    {
                        PointData.freePoint = 999999999;
                    }
                }
                break;

            case PointType.Pay:
                {
                    PointData.payPoint += value;

                    if (PointData.payPoint > 999999999)
                    {
                        PointData.payPoint = 999999999;
                    }
                }
                break;

            case PointType.FreePay:
                {
                    PointData.freePayPoint += value;

                    if (PointData.freePayPoint > 999999999)
                    {
                        PointData.freePayPoint = 999999999;
                    }
                }
                break;
        }

        // Logs the balances after every call, whatever the type.
        Debug.Log (PointData.DebugString());
    }

}
