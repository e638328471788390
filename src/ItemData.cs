/*
 * Builds item records from rows of the table held by Core.I.App.ItemDataDb, copying each column
 * into a read-only property and casting the numeric type columns to the nested enums. Besides the
 * fixed columns, each record gathers one value per character into incidence, keyed by character
 * id. The static lookups construct every row afresh on each call rather than caching, so
 * GetItemData costs a full table read.
 */
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;
using System.Linq;

public class ItemData
{
    public enum ConsumptionType
    {
        None,
        Free,
        Pay
    }

    public enum ItemType
    {
        None,
        Installation,
        BackGround
    }

    public ConsumptionType consumptionType { get; private set; }

    public ItemType itemType { get; private set; }

    public int id { get; private set; }

    public int price { get; private set; }

    public string imageName { get; private set; }

    public string thumbnailName { get; private set; }

    public string name { get; private set; }

    public string description { get; private set; }

    public Dictionary<int,int> incidence { get; private set; }

    public int workValue { get; private set; }


    /// <summary>
    /// The argument is the row index; id is then read from that row's id column, so GetItemData
    /// finds a record by the stored id, not by its row position.
    /// </summary>
    public ItemData( int id )
    {
        this.id = Core.I.App.ItemDataDb.getInt( id, (int)MST_ITEM.COLUMN.id );
        this.name = Core.I.App.ItemDataDb.getStr( id, (int)MST_ITEM.COLUMN.name );
        this.price = Core.I.App.ItemDataDb.getInt( id, (int)MST_ITEM.COLUMN.price );
        this.consumptionType = (ConsumptionType)Core.I.App.ItemDataDb.getInt( id, (int)MST_ITEM.COLUMN.consumption_type );
        this.itemType = (ItemType)Core.I.App.ItemDataDb.getInt( id, (int)MST_ITEM.COLUMN.type );
        this.description = Core.I.App.ItemDataDb.getStr( id, (int)MST_ITEM.COLUMN.description );
        this.imageName = Core.I.App.ItemDataDb.getStr( id, (int)MST_ITEM.COLUMN.thumbnail_name );
        this.thumbnailName = Core.I.App.ItemDataDb.getStr( id, (int)MST_ITEM.COLUMN.thumbnail_name );
        this.workValue = Core.I.App.ItemDataDb.getInt( id, (int)MST_ITEM.COLUMN.value );

        this.incidence = new Dictionary<int,int>();
        // 全キャラクター分のインスタンスを作成
        foreach( var chara in CharacterData.GetAllCharacterData().Select( x => x.id ) )
        {
            // Negative character ids are skipped, and a repeated id keeps the value read for its
            // first occurrence.
            if( -1 < chara )
            {
                if( !incidence.ContainsKey( chara ) )
                {
                    // The column is 9 plus the character id, so character 3 reads column 12, which
                    // is chara_003 in MST_ITEM.
                    incidence.Add( chara, Core.I.App.ItemDataDb.getInt( id, 9 + chara ) );   // 9番目からキャラクター設定はスタート
                } 
            }
        }
    }

    public void PrintDebug()
    {
        string text = string.Empty;

        foreach(KeyValuePair<int,int> keyValue in incidence )
        {
            text += "[" + keyValue.Key + " : " + keyValue.Value + "]" + "\n";
        }

        Debug.LogFormat( "[id : {0}]\n[name : {1}]\n[price : {2}]\n[ConsType : {3}]\n[itemType : {4}]\n[description : {5}]\n[incidence : {6}]",
            id, name, price, consumptionType, itemType, description, text );
    }

    public static List<ItemData> GetAllItemData()
    {
        List<ItemData> itemDataList = new List<ItemData>();

        for (int i = 0; i < Core.I.App.ItemDataDb.count; ++i)
        {
            itemDataList.Add(new ItemData(i));
        }

        return itemDataList;
    }

    public static ItemData GetItemData(int id)
    {
        // Negative ids return null without reading the table.
        if( id < 0 )
        {
            return null;
        }
        // First throws InvalidOperationException when no row carries this id.
        return GetAllItemData().First(x => x.id == id);
    }
}
