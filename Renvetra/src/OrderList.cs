/*
 * Builds lookup tables of orders from a FlatBuffers order list, read from a given buffer or from
 * the bundled Data/orders resource. Init copies each record into an Order object and files it by
 * type: type 0 goes to MainOrders and any other type to SideOrders, both keyed by Id. GetOrder
 * searches the main orders before the side orders.
 */
using System.Collections.Generic;
using GameData.OrderRepo;
using Google.FlatBuffers;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class OrderList
{
    public Dictionary<int, Order> MainOrders;
    public Dictionary<int, Order> SideOrders;
    private OrdersList rawList;

    public OrderList(ByteBuffer bufferData)     //load server
    {
        // A null buffer falls back to the same bundled resource that the parameterless constructor
        // reads.
        if (bufferData != null){            
            Debug.Log("Orders Data is null");
            rawList = OrdersList.GetRootAsOrdersList(bufferData);
        }
        else{
            TextAsset bindata = Resources.Load("Data/orders") as TextAsset;
            ByteBuffer bb = new ByteBuffer(bindata.bytes);
            rawList = OrdersList.GetRootAsOrdersList(bb);
        }
        
        Init();
    }
    public OrderList()      //load local
    {
        TextAsset bindata = Resources.Load("Data/orders") as TextAsset;
        ByteBuffer bb = new ByteBuffer(bindata.bytes);
        rawList = OrdersList.GetRootAsOrdersList(bb);
        Init();
    }

    public void Init()
    {
        // Each call creates fresh dictionaries, so calling Init again rebuilds both tables from
        // rawList instead of adding to them.
        MainOrders = new Dictionary<int, Order>();
        SideOrders = new Dictionary<int, Order>();
        for (int i = 0; i < rawList.OrdersLength; i++)
        {
            GameData.OrderRepo.Order data = rawList.Orders(i).Value;           
            Order order = new Order();
            order.Id = data.Id;
            order.Name = data.Name;
            order.Type = data.Type;
            order.Price = data.Price;
            order.Exp = data.Exp;
            // Ids and quantities are parallel arrays, so index j of each comes from the same
            // ingredient entry.
            order.IngredientIds = new ObscuredInt[data.IngredientsLength];
            order.IngredientQty = new ObscuredInt[data.IngredientsLength];
            for(int j = 0; j < data.IngredientsLength; j++)
            {
                GameData.OrderRepo.IngredientId ingred = data.Ingredients(j).Value;
                order.IngredientIds[j] = ingred.IngId;
                order.IngredientQty[j] = ingred.Qty;
            }
            order.CustomerId = data.CustomerId;
            order.RecipeRewardId = data.RecipeRewardId;
            order.DialogId = data.DialogId;
            order.EndDialogId = data.EndDialogId;
            order.FinalDialogId = data.FinalDialogId;
            order.FinalEndDialogId = data.FinalEndDialogId;
            order.MinLevel = data.MinLevel;
            order.EquipIdReq = data.EquipIdReq;
            if ((int)order.Type == 0)
            {
                order.IsMainOrder = true;
            }
            else
            {
                order.IsMainOrder = false;
            }
            if (order.IsMainOrder)
            {
                // Dictionary.Add throws if two records of the same kind share an Id.
                MainOrders.Add(order.Id, order);
            }
            else
            {
                SideOrders.Add(order.Id, order);
            }
        }
    }

    /// <summary>
    /// Returns null when the id is in neither table; an id present in both resolves to the main
    /// order.
    /// </summary>
    public Order GetOrder(int id)
    {
        if (MainOrders.ContainsKey(id))
        {
            return MainOrders[id];
        }
        else if (SideOrders.ContainsKey(id))
        {
            return SideOrders[id];
        }
        return null;
    }
}
