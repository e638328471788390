/*
 * Wraps one row of the table in Core.I.App.PayItemDb: display fields are copied to properties, and
 * the store product id and type go into an InAppPurchaseItem. GetAllPayItemData builds one new
 * instance per row, in row order, on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymemex.Framework;
using Cymemex.Utility;

public class PayItemData{


	public int id { get; private set; }

	public string name { get; private set; }

	public int price { get; private set; }

	public int num { get; private set; }

    public InAppPurchaseItem inAppPurchaseItem { get; private set; }



	/// <summary>
	/// _id is the row index; id is whatever that row's id column holds.
	/// </summary>
	public PayItemData( int _id )
	{
		id = Core.I.App.PayItemDb.getInt( _id, (int)MST_PAY_ITEM.COLUMN.id );

		name = Core.I.App.PayItemDb.getStr( _id, (int)MST_PAY_ITEM.COLUMN.name );

		price = Core.I.App.PayItemDb.getInt( _id, (int)MST_PAY_ITEM.COLUMN.price );

		num = Core.I.App.PayItemDb.getInt( _id, (int)MST_PAY_ITEM.COLUMN.num );

        inAppPurchaseItem = new InAppPurchaseItem();

        inAppPurchaseItem.productId = Core.I.App.PayItemDb.getStr( _id, (int)MST_PAY_ITEM.COLUMN.product_id );

        // The stored integer is cast straight to Unity IAP's ProductType, so the column must hold
        // that enum's numeric values.
        inAppPurchaseItem.productType = (UnityEngine.Purchasing.ProductType)Core.I.App.PayItemDb.getInt( _id, (int)MST_PAY_ITEM.COLUMN.product_type );
	}

	public void PrintDebug()
	{
		Debug.LogFormat( "[id : {0}]\n[product_id : {1}]\n[product_type : {2}]\n[name : {3}]\n[price : {4}]\n[num : {5}]",
			id,inAppPurchaseItem.productId,inAppPurchaseItem.productType,name,price,num );
	}

	public static List<PayItemData> GetAllPayItemData()
	{
		List<PayItemData> itemDataList = new List<PayItemData>();

		for(int i = 0; i < Core.I.App.PayItemDb.count; ++i)
		{
			itemDataList.Add( new PayItemData( i ) );
		}

		return itemDataList;
	}


}
