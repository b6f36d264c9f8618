using System.Collections.Generic;

/// <summary>
/// Customer ids with their name keys. Customers 0-3 bring the main orders; side orders draw theirs
/// from MainOrders.Count - 1 up (Restaurant.GenerateSideQuest).
/// </summary>
public class CustomerList
{
    public Dictionary<int, string> Customers;

    public CustomerList()
    {
        Customers = new Dictionary<int, string>();
        for (int id = 0; id < 8; id++)
        {
            Customers.Add(id, "CUST_NAME_" + id);
        }
    }
}
