/*
 * Connects the Unity game to an Android billing layer by calling Java helper classes through
 * AndroidJavaObject, and turns the JSON strings passed back into C# events. Requests go out
 * through the public request methods, and each builds a fresh Java helper object for its call.
 * Results arrive later as strings on the public On... string methods. These parse the strings with
 * LitJson, update the cached product list and request status, and raise the matching event. The
 * helper registers itself in Awake as the shared instance, and PersistenceManager stores payment
 * status and transaction records as JSON through Java data access helpers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections;
using UnityEngine;
using LitJson;

public class InAppPurchaseHelper : MonoBehaviour
{
  /// <summary>
  /// Timeout in seconds, used by TimeOutCheck through WaitForSeconds; only the product list request
  /// is timed.
  /// </summary>
  public const int kInAppCallTimeout = 20;
  /// <summary>
  /// Null until the first OnLoadInAppProducts call. After that it holds only allow-listed products,
  /// sorted by ascending price, and is served from cache while the status is Success.
  /// </summary>
  private InAppProduct[] _inAppProducts;
  /// <summary>
  /// Allow-list of store product IDs. OnLoadInAppProducts drops any product whose ID does not match
  /// an entry exactly, with a case-sensitive comparison.
  /// </summary>
  private string[] _supportedInAppProducts = new string[] { "com.obtevia.roguerats.coins.2K" };
  /// <summary>
  /// Only read by IsNonConsumableInAppProduct.
  /// </summary>
  private string[] _nonConsumableInAppProducts = new string[] { "com.obtevia.roguerats.levels.level1" };

  /// <summary>
  /// Set in Awake, so GetSharedInstance returns null before any instance has awoken, and the most
  /// recently awoken instance after that.
  /// </summary>
  private static InAppPurchaseHelper _sharedInstance = null;

  /// <summary>
  /// State of the product list request. GetAvailableInAppProducts reads it to skip or answer from
  /// cache, OnLoadInAppProducts sets Success or Failed, and TimeOutCheck sets TimedOut.
  /// </summary>
  public InAppPurchaseCallStatus GetAvailableInAppProductsStatus = InAppPurchaseCallStatus.NotStarted;

  // Events
  public event GetAvailableInAppProductsCompletedEventHandler   GetAvailableInAppProductsCompleted;
  /// <summary>
  /// Raised by OnInAppTransactionComplete for both successful and failed transactions; handlers
  /// must check Success.
  /// </summary>
  public event InAppProductTransactionCompletedEventHandler     InAppProductTransactionCompleted;

  public event CanMakePaymentsCompletedEventHandler             CanMakePaymentsCompleted;
  public event GetPendingTransactionsCompletedEventHandler      GetPendingTransactionCompleted;
  public event AllPurchasesRestoredEventHandler                 AllPurchasesRestored;
  public event InAppProductConsumeFinishedEventHandler          InAppProductConsumeFinished;

  ///////////////////////////////////////////

  void Start()
  {
    // Start runs after Awake, so the shared instance already exists when the Java side is asked to
    // register its transaction callback.
    AndroidJavaObject inAppBillingHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppBillingHelper");
    inAppBillingHelper.Call("registerInAppTransactionCallback");
  }

  void Awake()
  {
    // Keeps this object alive across scene loads, so the On... callback methods still have a
    // receiver after the scene changes.
    DontDestroyOnLoad(this);
    _sharedInstance = this;
  }

  ///////////////////////////////////////////

  public void PurchaseProductPack(string productIdentifier)
  {
    // Public entry point that only forwards to the private purchase call.
    PurchaseInAppProductFromAppStore(productIdentifier);
  }
   

  ///////////////////////////////////////////

  public static InAppPurchaseHelper GetSharedInstance()
  {
    return _sharedInstance;
  }

  /////////////////////////////////////////// 

  private void PurchaseInAppProductFromAppStore(string productIdentifier)
  {
    // A null ID is ignored without raising any event.
    if (productIdentifier == null) return;
    // The ID is lowercased before it goes to Java, so callers may pass any casing.
    productIdentifier = productIdentifier.ToLower();

    AndroidJavaObject inAppBillingHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppBillingHelper");
    // Nothing is returned here, and unlike the product list request no timeout is started for a
    // purchase.
    inAppBillingHelper.Call("purchaseInAppProductsFromStore", productIdentifier);
  }

  ///////////////////////////////////////////
     
  public void CanMakeInAppPayments()
  {
    AndroidJavaObject inAppBillingHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppBillingHelper");
    inAppBillingHelper.Call("canMakePayments");
  }

  public void GetAvailableInAppProducts()
  {
    // A request already in flight is not duplicated; subscribers will get its result, or the
    // timeout, when it finishes.
    if (GetAvailableInAppProductsStatus == InAppPurchaseCallStatus.InProgress)
    {
      return;
    }
    // A cached successful, non-empty list is answered at once, inside this call. An empty list, or
    // a Failed or TimedOut status, falls through and fetches again.
    if (GetAvailableInAppProductsStatus == InAppPurchaseCallStatus.Success && _inAppProducts.Length > 0)
    {
      GetAvailableInAppProductsEventArgs getAvailableInAppProductsArgs = new GetAvailableInAppProductsEventArgs();
      getAvailableInAppProductsArgs.InAppProducts = _inAppProducts;
      getAvailableInAppProductsArgs.Result = InAppPurchaseCallStatus.Success;
      OnGetAvailableInAppProductsCompleted(getAvailableInAppProductsArgs);
      return;
    }

    // The status is set to InProgress before the Java call, so a second call made before the reply
    // returns early at the check above.
    GetAvailableInAppProductsStatus = InAppPurchaseCallStatus.InProgress;
    // The coroutine is started by name so that OnLoadInAppProducts can cancel it with
    // StopCoroutine("TimeOutCheck").
    StartCoroutine("TimeOutCheck", InAppPurchaseCallType.GetAvailableInAppProducts);

    AndroidJavaObject inAppBillingHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppBillingHelper");
    inAppBillingHelper.Call("getAllProducts");
  }

  public void RestoreAllPurchases()
  {
    AndroidJavaObject inAppBillingHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppBillingHelper");
    // The restored purchases are reported through OnRestoredPurchases, which raises
    // AllPurchasesRestored.
    inAppBillingHelper.Call("RestorePurchases");
  }
    
  ///////////////////////////////////////////

  public void AddGetAvailableInAppProductsCompletedEventHandler(GetAvailableInAppProductsCompletedEventHandler handler)
  {
    // The Add/Remove pairs below only wrap += and -= on the events. Removing a handler that was
    // never added does nothing.
    GetAvailableInAppProductsCompleted += handler;
  }

  public void RemoveGetAvailableInAppProductsCompletedEventHandler(GetAvailableInAppProductsCompletedEventHandler handler)
  {
    GetAvailableInAppProductsCompleted -= handler;
  }

  ///////////////////////////////////////////

  public void AddInAppProductTransactionCompletedEventHandler(InAppProductTransactionCompletedEventHandler handler)
  {
    InAppProductTransactionCompleted += handler;
  }

  public void RemoveInAppProductTransactionCompletedEventHandler(InAppProductTransactionCompletedEventHandler handler)
  {
    InAppProductTransactionCompleted -= handler;
  }
  
  ///////////////////////////////////////////

  public void AddCanMakePaymentsCompletedEventHandler(CanMakePaymentsCompletedEventHandler handler)
  {
    CanMakePaymentsCompleted += handler;
  }

  public void RemoveCanMakePaymentsCompletedEventHandler(CanMakePaymentsCompletedEventHandler handler)
  {
    CanMakePaymentsCompleted -= handler;
  }

  ///////////////////////////////////////////

  public void AddAllPurchasesRestoredEventHandler(AllPurchasesRestoredEventHandler handler)
  {
    AllPurchasesRestored += handler;
  }

  public void RemoveAllPurchasesRestoredEventHandler(AllPurchasesRestoredEventHandler handler)
  {
    AllPurchasesRestored -= handler;
  }

  ///////////////////////////////////////////

  public void AddInAppProductConsumeFinishedEventHandler(InAppProductConsumeFinishedEventHandler handler)
  {
    InAppProductConsumeFinished += handler;
  }

  public void RemoveInAppProductConsumeFinishedEventHandler(InAppProductConsumeFinishedEventHandler handler)
  {
    InAppProductConsumeFinished -= handler;
  }
    
  ///////////////////////////////////////////

  protected void OnGetAvailableInAppProductsCompleted(GetAvailableInAppProductsEventArgs args)
  {
    // An event with no subscribers is null, hence the check. Handlers run synchronously with this
    // helper as the sender.
    if (GetAvailableInAppProductsCompleted != null)
    {
      GetAvailableInAppProductsCompleted(this, args);
    }
  }

  protected void OnInAppProductConsumeFinished(InAppProductConsumeFinishedEventArgs args)
  {
    if (InAppProductConsumeFinished != null)
    {
      InAppProductConsumeFinished(this, args);
    }
  }

  protected void OnInAppProductTransactionCompleted(InAppTransactionEventArgs args)
  {
    if (InAppProductTransactionCompleted != null)
    {
      InAppProductTransactionCompleted(this, args);
    }
  }

  protected void OnAllPurchasesRestored(AllPurchasesRestoredEventArgs args)
  {
    if (AllPurchasesRestored != null)
    {
      AllPurchasesRestored(this, args);
    }
  }

  ///////////////////////////////////////////

  public void OnCanMakePaymentCompleted(CanMakePaymentEventArgs args)
  {
    // Unlike the other raisers this one is public, so outside code can raise
    // CanMakePaymentsCompleted directly.
    if (CanMakePaymentsCompleted != null)
    {
      CanMakePaymentsCompleted(this, args);
    }
  }

  ///////////////////////////////////////////

  IEnumerator TimeOutCheck(InAppPurchaseCallType callType)
  {
    // Waits kInAppCallTimeout (20) seconds. If OnLoadInAppProducts stops the coroutine first, the
    // code below never runs.
    yield return new WaitForSeconds(kInAppCallTimeout);
    // Only the product list call type is handled; any other call type just ends after the wait.
    if (callType == InAppPurchaseCallType.GetAvailableInAppProducts)
    {
      // A request that succeeded in time is left alone. Otherwise the status becomes TimedOut and
      // subscribers receive a null product array, so handlers must check Result before reading
      // InAppProducts.
      if (GetAvailableInAppProductsStatus != InAppPurchaseCallStatus.Success)
      {
        GetAvailableInAppProductsStatus = InAppPurchaseCallStatus.TimedOut;
        GetAvailableInAppProductsEventArgs args = new GetAvailableInAppProductsEventArgs();
        args.InAppProducts = null;
        args.Result = InAppPurchaseCallStatus.TimedOut;
        OnGetAvailableInAppProductsCompleted(args);
      }
    }
  }

  ///////////////////////////////////////////


  private bool IsSupportedInAppProduct(String productIdentifier)
  {
    // Linear scan with string ==, so the match is exact and case-sensitive.
    for (int i = 0; i < _supportedInAppProducts.Length; i++)
    {
      if(_supportedInAppProducts[i] == productIdentifier)
      {
        return true;
      }
    }
    return false;
  }

  private bool IsNonConsumableInAppProduct(String productIdentifier)
  {
    for (int i = 0; i < _nonConsumableInAppProducts.Length; i++)
    {
      if( _nonConsumableInAppProducts[i] == productIdentifier )
      {
        return true;
      }
    }
    return false;
  }

  ///////////////////////////////////////////

  public void OnCanMakePaymentsComplete(string canMakePayment)
  {
    // The Java string is passed through unparsed; subscribers interpret its value.
    CanMakePaymentEventArgs args = new CanMakePaymentEventArgs();
    args.CanMakePayments = canMakePayment;
    OnCanMakePaymentCompleted(args);
  }

  public void OnLoadInAppProducts(string inAppProductsListJson)
  {
    // Cancels the pending timeout so a late TimeOutCheck cannot overwrite the status set below.
    StopCoroutine("TimeOutCheck");
    // JsonMapper fills InAppProductListJson fields by matching JSON member names.
    InAppProductListJson inAppProductsList = JsonMapper.ToObject<InAppProductListJson>(inAppProductsListJson);

    InAppProductData[] inAppProducts = inAppProductsList.AvailableProducts;

    // The status is recorded before the products are processed, but the list is rebuilt either
    // way, so a failed reply can still replace the cache.
    if (inAppProductsList.IsSuccess)
    {
      GetAvailableInAppProductsStatus = InAppPurchaseCallStatus.Success;
    }
    else
    {
      GetAvailableInAppProductsStatus = InAppPurchaseCallStatus.Failed;
    }

    // Two passes: the first counts supported products to size the array exactly, the second copies
    // them. For example, 3 store products with 1 on the allow-list give an array of length 1.
    if (inAppProducts.Length > 0)
    {
      int supportedInAppProductCount = 0;

      for(int i = 0; i < inAppProducts.Length; i++)
      {
        if(IsSupportedInAppProduct(inAppProducts[i].ProductIdentifier))
        {
          supportedInAppProductCount++;
        }
      }

      _inAppProducts = new InAppProduct[supportedInAppProductCount];

      int j = 0;

      for (int i = 0; i < inAppProducts.Length; i++)
      {
        if (IsSupportedInAppProduct(inAppProducts[i].ProductIdentifier))
        {
          _inAppProducts[j] = new InAppProduct();
          _inAppProducts[j].LocalizedDescription = inAppProducts[i].LocalizedDescription;
          _inAppProducts[j].LocalizedTitle = inAppProducts[i].LocalizedTitle;
          _inAppProducts[j].PriceLocale = inAppProducts[i].PriceLocale;
          // Price is converted to float, which is also the type the sort below compares.
          _inAppProducts[j].Price = (float)inAppProducts[i].Price;
          _inAppProducts[j].ProductIdentifier = inAppProducts[i].ProductIdentifier;
          j++;
        }
      }
      //sort inapproducts in order of ascending price
      int arraySize = _inAppProducts.Length;
      InAppProduct swapTempProduct;
      // Bubble sort by ascending Price; the strict > keeps equal prices in their original order.
      // For prices 4.99, 0.99, 1.99, the first pass gives 0.99, 1.99, 4.99 and the second pass
      // swaps nothing.
      for (int index = 1; index < arraySize; index++)
      {
        for (int innerIndex = 0; innerIndex < arraySize - index; innerIndex++)
        {
          if (_inAppProducts[innerIndex].Price > _inAppProducts[innerIndex + 1].Price)
          {
            swapTempProduct = _inAppProducts[innerIndex];
            _inAppProducts[innerIndex] = _inAppProducts[innerIndex + 1];
            _inAppProducts[innerIndex + 1] = swapTempProduct;
          }
        }
      }
    }
    else
    {
      // An empty array rather than null keeps the Length check in GetAvailableInAppProducts from
      // failing on a later call.
      _inAppProducts = new InAppProduct[0];
    }

    GetAvailableInAppProductsEventArgs getAvailableInAppProductsArgs = new GetAvailableInAppProductsEventArgs();
    // The product array is handed to subscribers even when Result is Failed.
    getAvailableInAppProductsArgs.InAppProducts = _inAppProducts;

    if(inAppProductsList.IsSuccess)
    {
      getAvailableInAppProductsArgs.Result = InAppPurchaseCallStatus.Success;
      Debug.Log("In app products validation success !!!");
    }
    else
    {
      getAvailableInAppProductsArgs.Result = InAppPurchaseCallStatus.Failed;
      Debug.Log("In app products validation failed.");
    }
      
    OnGetAvailableInAppProductsCompleted(getAvailableInAppProductsArgs);
  }

  public void OnInAppProductConsumeFinished(string productIdentifier)
  {
    // The product ID string from Java is wrapped unchanged in the event args.
    InAppProductConsumeFinishedEventArgs args = new InAppProductConsumeFinishedEventArgs(productIdentifier);
    OnInAppProductConsumeFinished(args);
  }

  public void OnRestoredPurchases(string inAppRestoredPurchasesJson)
  {
    InAppRestoredProductsJson inAppRestoredPurchasesList = JsonMapper.ToObject<InAppRestoredProductsJson>(inAppRestoredPurchasesJson);
    // The event is raised only if the JSON parsed to an object; otherwise the call ends silently.
    if(inAppRestoredPurchasesList != null)
    {
      AllPurchasesRestoredEventArgs args = new AllPurchasesRestoredEventArgs();
      args.Success = inAppRestoredPurchasesList.IsSuccess;
      args.RestoredProducts = inAppRestoredPurchasesList.RestoredProducts;
      OnAllPurchasesRestored(args);
    }
  }

  public void OnInAppTransactionComplete(string inAppTransactionResult)
  {
    // Parses the transaction JSON; the fields map by name onto InAppTransactionDataJson.
    InAppTransactionDataJson inAppTransactionDataJson = JsonMapper.ToObject<InAppTransactionDataJson>(inAppTransactionResult);

    if (inAppTransactionDataJson != null)
    {
      InAppTransactionData inAppTransactionData = new InAppTransactionData();

      inAppTransactionData.OrderIdentifier = inAppTransactionDataJson.OrderIdentifier;
      inAppTransactionData.ProductIdentifier = inAppTransactionDataJson.ProductIdentifier;
      inAppTransactionData.PurchaseTime = inAppTransactionDataJson.PurchaseTime;
      inAppTransactionData.PurchaseState = inAppTransactionDataJson.PurchaseState;
      inAppTransactionData.DeveloperPayload = inAppTransactionDataJson.DeveloperPayload;
      inAppTransactionData.NotificationIdentifier = inAppTransactionDataJson.NotificationIdentifier;
      inAppTransactionData.StartId = inAppTransactionDataJson.StartId;

      // The in-progress payment flag for this product is cleared first, for both successful and
      // failed transactions.
      PersistenceManager.SaveInAppPaymentStatus(new InAppPaymentStatusData()
      {
        ProductIdentifier = inAppTransactionDataJson.ProductIdentifier,
        PaymentInProgress = false
      });

      InAppTransactionEventArgs inAppTransactionEventArgs = new InAppTransactionEventArgs();
      inAppTransactionEventArgs.InAppTransaction = inAppTransactionData;
      inAppTransactionEventArgs.Success = inAppTransactionDataJson.IsSuccess;
          
      // Only a successful transaction is stored and finished on the Java side. A failed one just
      // raises the event below.
      if (inAppTransactionDataJson.IsSuccess)
      {
        //check for previous existence of transaction with same ordeId
        AndroidJavaObject inAppTransactionAccessHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppTransactionDataAccessHelper");
        // Deduplicates by order ID. A repeated callback for the same order is not stored twice,
        // but it is still finished and still raises the event.
        bool inAppTransactionExistsInDb = inAppTransactionAccessHelper.Call<bool>("transactionExistsInDb", inAppTransactionData.OrderIdentifier);
        if(!inAppTransactionExistsInDb)
        {
          PersistenceManager.SaveInAppTransaction(inAppTransactionData);
        }

        AndroidJavaObject inAppBillingHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppBillingHelper");
        // Finishing happens after the record is stored, so a successful purchase is saved before
        // the Java side is told to finish it.
        inAppBillingHelper.Call("finishTransaction", inAppTransactionData.StartId, inAppTransactionData.ProductIdentifier);

        OnInAppProductTransactionCompleted(inAppTransactionEventArgs);
      }
      else
      {
        OnInAppProductTransactionCompleted(inAppTransactionEventArgs);  
      }
    }
  }

  ///////////////////////////////////////////
}

/// <summary>
/// Shape of the transaction JSON, matched by field name. IsSuccess carries the outcome, and StartId
/// is passed back when finishing the transaction.
/// </summary>
public class InAppTransactionDataJson
{
  public string OrderIdentifier;
  public string ProductIdentifier;
  public string PurchaseTime;
  public int PurchaseState;
  public string DeveloperPayload;
  public string NotificationIdentifier;
  public int StartId;
  public bool IsSuccess;
}

///////////////////////////////////////////////////////////////////
public class InAppTransactionData
{
  /// <summary>
  /// Backing fields for the plain transaction record handed to subscribers and to
  /// PersistenceManager.
  /// </summary>
  private string _orderIdentifier;
  private string _productIdentifier;
  private string _purchaseTime;
  private int _purchaseState;
  private string _developerPayload;
  private string _notificationIdentifier;
  private int _startId;

  public string OrderIdentifier
  {
    get { return _orderIdentifier; }
    set { _orderIdentifier = value; }
  }

  public string ProductIdentifier
  {
    get { return _productIdentifier; }
    set { _productIdentifier = value; }
  }

  public string PurchaseTime
  {
    get { return _purchaseTime; }
    set { _purchaseTime = value; }
  }

  public int PurchaseState
  {
    get { return _purchaseState; }
    set { _purchaseState = value; }
  }

  public string DeveloperPayload
  {
    get { return _developerPayload; }
    set { _developerPayload = value; }
  }

  public string NotificationIdentifier
  {
    get { return _notificationIdentifier; }
    set { _notificationIdentifier = value; }
  }

  public int StartId
  {
    get { return _startId; }
    set { _startId = value; }
  }
}

/// <summary>
/// Payload of InAppProductTransactionCompleted. InAppTransaction is filled even when Success is
/// false.
/// </summary>
public class InAppTransactionEventArgs : EventArgs
{
  private bool _success;
  private InAppTransactionData _inAppTransactionData;

  public InAppTransactionData InAppTransaction
  {
    get { return _inAppTransactionData; }
    set { _inAppTransactionData = value; }
  }

  public bool Success
  {
    get { return _success; }
    set { _success = value; }
  }
}
//////////////////////////////////////////////////////////////////
public class InAppPaymentStatusData
{
  private String _productIdentifier;
  private bool _paymentInProgress;

  /// <summary>
  /// Defaults are an empty ID and no payment in progress.
  /// </summary>
  public InAppPaymentStatusData()
  {
    _productIdentifier = String.Empty;
    _paymentInProgress = false;
  }

  public string ProductIdentifier
  {
    get
    {
      return _productIdentifier;
    }
    set
    {
      _productIdentifier = value;
    }
  }
  public bool PaymentInProgress
  {
    get
    {
      return _paymentInProgress;
    }
    set
    {
      _paymentInProgress = value;
    }
  }
}

/// <summary>
/// Lowercase-field twin of InAppTransactionData, used only for the JSON exchanged with the Java
/// transaction data access helper.
/// </summary>
public class RRInAppTransactionData
{
  public string orderIdentifier;
  public string productIdentifier;
  public string purchaseTime;
  public int purchaseState;
  public string developerPayload;
  public string notificationIdentifier;
  public int startId;
}

/// <summary>
/// Lowercase-field twin of InAppPaymentStatusData, used for the JSON of the Java payment status
/// data access helper.
/// </summary>
public class RRInAppPaymentStatusData
{
  public string productIdentifier;
  public bool paymentInProgress;
}

public class PersistenceManager
{
  /// <summary>
  /// Builds a string whose length equals the builder's capacity. For bufferSize 8 (any value of 2
  /// or more keeps the capacity at bufferSize) you get a space, a NUL, then 6 asterisks, 8
  /// characters in total.
  /// </summary>
  private static string GetStringBuffer(int bufferSize)
  {
    StringBuilder strBuilder = new StringBuilder(" ", bufferSize);
    strBuilder.Append('\0');
    strBuilder.Append('*', strBuilder.Capacity - 2);
    return strBuilder.ToString();
  }

  public static InAppPaymentStatusData[] GetInAppPaymentStatusList()
  {
    // Returns null when Java returns null or an empty string. A JSON empty array gives an empty
    // result array instead.
    InAppPaymentStatusData[] inAppPaymentStatusArray = null;

    AndroidJavaObject inAppPaymentDataAccessHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppPaymentStatusDataAccessHelper");
    string json = inAppPaymentDataAccessHelper.Call<string>("getInAppPaymentStatus");

    if (!string.IsNullOrEmpty(json))
    {
      // Each element maps by field name from the stored JSON.
      RRInAppPaymentStatusData[] rrInAppPaymentStatusArray = JsonMapper.ToObject<RRInAppPaymentStatusData[]>(json);

      inAppPaymentStatusArray = new InAppPaymentStatusData[rrInAppPaymentStatusArray.Length];

      for(int i = 0; i < rrInAppPaymentStatusArray.Length; i++)
      {
        inAppPaymentStatusArray[i] = new InAppPaymentStatusData();
        inAppPaymentStatusArray[i].ProductIdentifier = rrInAppPaymentStatusArray[i].productIdentifier;
        inAppPaymentStatusArray[i].PaymentInProgress = rrInAppPaymentStatusArray[i].paymentInProgress;
      }
    }

    return inAppPaymentStatusArray;
  }

  public static void SaveInAppPaymentStatus(InAppPaymentStatusData inAppPaymentStatusData)
  {
    RRInAppPaymentStatusData rrInAppPaymentStatusData = new RRInAppPaymentStatusData();

    rrInAppPaymentStatusData.productIdentifier = inAppPaymentStatusData.ProductIdentifier;
    rrInAppPaymentStatusData.paymentInProgress = inAppPaymentStatusData.PaymentInProgress;

    // One status record is serialized per call; how it merges with stored records is up to the
    // Java helper.
    string rrInAppPaymentStatusDataJson = JsonMapper.ToJson(rrInAppPaymentStatusData);

    AndroidJavaObject inAppPaymentDataAccessHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppPaymentStatusDataAccessHelper");
    inAppPaymentDataAccessHelper.Call("saveInAppPaymentStatus", rrInAppPaymentStatusDataJson);
  }

  public static InAppTransactionData[] GetAllInAppTransactions()
  {
    // Returns null both for an empty string and for a JSON array with no elements, unlike
    // GetInAppPaymentStatusList.
    InAppTransactionData[] inAppTransactionArray = null;

    AndroidJavaObject inAppTransactionDataAccessHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppTransactionDataAccessHelper");
    string json = inAppTransactionDataAccessHelper.Call<string>("getAllInAppTransactions");

    if (!string.IsNullOrEmpty(json))
    {
      RRInAppTransactionData[] rrInAppTransactionArray = JsonMapper.ToObject<RRInAppTransactionData[]>(json);

      if (rrInAppTransactionArray.Length > 0)
      {
        inAppTransactionArray = new InAppTransactionData[rrInAppTransactionArray.Length];

        for (int i = 0; i < rrInAppTransactionArray.Length; i++)
        {
          // Only five fields are copied back, so NotificationIdentifier and StartId stay null and
          // 0 on the returned records.
          inAppTransactionArray[i] = new InAppTransactionData();
          inAppTransactionArray[i].OrderIdentifier = rrInAppTransactionArray[i].orderIdentifier;
          inAppTransactionArray[i].ProductIdentifier = rrInAppTransactionArray[i].productIdentifier;
          inAppTransactionArray[i].PurchaseTime = rrInAppTransactionArray[i].purchaseTime;
          inAppTransactionArray[i].PurchaseState = rrInAppTransactionArray[i].purchaseState;
          inAppTransactionArray[i].DeveloperPayload = rrInAppTransactionArray[i].developerPayload;
        }
      }
    }
    return inAppTransactionArray;
  }

  public static void SaveInAppTransaction(InAppTransactionData inAppTransactionData)
  {
    // Only five fields are written, so NotificationIdentifier and StartId are not part of the
    // stored JSON.
    RRInAppTransactionData rrInAppTransactionData = new RRInAppTransactionData();

    rrInAppTransactionData.orderIdentifier = inAppTransactionData.OrderIdentifier;
    rrInAppTransactionData.productIdentifier = inAppTransactionData.ProductIdentifier;
    rrInAppTransactionData.purchaseTime = inAppTransactionData.PurchaseTime;
    rrInAppTransactionData.purchaseState = inAppTransactionData.PurchaseState;
    rrInAppTransactionData.developerPayload = inAppTransactionData.DeveloperPayload;

    AndroidJavaObject inAppTransactionDataAccessHelper = new AndroidJavaObject("com.obtevia.roguerats.InAppTransactionDataAccessHelper");
    string rrInAppTransactionDataJson = JsonMapper.ToJson(rrInAppTransactionData);
    // The record goes to Java as a JSON string. SaveInAppTransaction does no duplicate check
    // itself; OnInAppTransactionComplete checks the order ID before calling it.
    inAppTransactionDataAccessHelper.Call("saveInAppTransaction", rrInAppTransactionDataJson);
  }
}
