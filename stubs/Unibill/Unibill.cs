// Stand-in for the Unibill in-app purchase plug-in: answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

#region Types

public enum UnibillState
{
    SUCCESS,
    CRITICAL_ERROR,
}

public class PurchasableItem
{
    internal PurchasableItem(string id, string localizedPriceString)
    {
        Id = id;
        this.localizedPriceString = localizedPriceString;
    }

    public string Id { get; private set; }

    public string localizedPriceString { get; private set; }
}

#endregion

#region Unibiller

public static class Unibiller
{
    private static readonly PurchasableItem[] mInventory =
    {
        new PurchasableItem("Parabola", "$0.99"),
        new PurchasableItem("NoAds", "$1.99"),
        new PurchasableItem(Constantes.GOLDEN_SOLDIERS_LEVEL_PACK, "$2.99"),
    };

    // A pending request: the item id for a purchase, null for a restore.
    private static readonly List<KeyValuePair<string, int>> mPending = new List<KeyValuePair<string, int>>();
    private static UnibillAnswerer mAnswerer;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseComplete;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<bool> onTransactionsRestored;

    public static void Initialise()
    {
        Debug.Log("Unibiller.Initialise");
        // Reports ready at once, inside the call and always with SUCCESS, instead of after a store
        // answers.
        if (onBillerReady != null)
        {
            onBillerReady(UnibillState.SUCCESS);
        }
    }

    public static PurchasableItem GetPurchasableItemById(string id)
    {
        Debug.Log("Unibiller.GetPurchasableItemById " + id);
        return Item(id);
    }

    public static void initiatePurchase(string id)
    {
        Debug.Log("Unibiller.initiatePurchase " + id);
        Enqueue(id);
    }

    public static void restoreTransactions()
    {
        Debug.Log("Unibiller.restoreTransactions");
        Enqueue(null);
    }

    /// <summary>Test-only: the user pays for the item.</summary>
    public static void MarkBought(string id)
    {
        PurchasableItem item = Item(id);
        if (item == null)
        {
            throw new ArgumentException("Unknown item " + id, "id");
        }
        Debug.Log("Unibiller.MarkBought " + id);
        mPending.RemoveAll(request => request.Key == id);
        if (onPurchaseComplete != null)
        {
            onPurchaseComplete(item);
        }
    }

    private static PurchasableItem Item(string id)
    {
        return Array.Find(mInventory, item => item.Id == id);
    }

    private static void Enqueue(string id)
    {
        mPending.Add(new KeyValuePair<string, int>(id, Time.frameCount));
        if (mAnswerer == null)
        {
            GameObject host = new GameObject("UnibillAnswerer");
            UnityEngine.Object.DontDestroyOnLoad(host);
            mAnswerer = host.AddComponent<UnibillAnswerer>();
        }
    }

    internal static void AnswerPending()
    {
        // Requests made on an earlier frame are answered from the next Update. A purchase not
        // settled by MarkBought fails, and a restore reports success with nothing restored.
        Predicate<KeyValuePair<string, int>> isDue = request => request.Value < Time.frameCount;
        List<KeyValuePair<string, int>> due = mPending.FindAll(isDue);
        mPending.RemoveAll(isDue);
        foreach (KeyValuePair<string, int> request in due)
        {
            if (request.Key == null)
            {
                Debug.Log("Unibiller restored nothing");
                if (onTransactionsRestored != null)
                {
                    onTransactionsRestored(true);
                }
            }
            else
            {
                Debug.Log("Unibiller purchase failed " + request.Key);
                if (onPurchaseFailed != null)
                {
                    onPurchaseFailed(Item(request.Key));
                }
            }
        }
    }
}

internal class UnibillAnswerer : MonoBehaviour
{
    private void Update()
    {
        Unibiller.AnswerPending();
    }
}

#endregion
