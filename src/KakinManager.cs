using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Maps a store product name to the number of tickets it grants; Serializable so the list can be
/// filled in the Inspector.
/// </summary>
[System.Serializable]
public class KakinItem
{
  public string productName;
  public int amount;
};

/// <summary>
/// Unity IAP listener that registers consumable products in Awake and credits tickets when a
/// purchase completes.
/// </summary>
public class KakinManager : MonoBehaviour, IStoreListener
{
  public KakinItem[] kakinItemList;


  // Unity IAP objects for accessing information about and managing a user's purchases.
  private IStoreController m_Controller;
  private IAppleExtensions m_AppleExtensions;

  // Flags indicating the status of purchases.
  private bool m_PurchaseInProgress;


  private Selectable m_InteractableSelectable;



  /// <summary>
  /// Stays -1 until initialization finds at least one product.
  /// </summary>
  private int m_SelectedItemIndex = -1;




  public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
  {

    this.m_Controller = controller;
    this.m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();


    foreach (var product in controller.products.all)
    {
      if (product.availableToPurchase)
      {
        Debug.Log(string.Join(" - ",
          new[]
          {
            product.metadata.localizedTitle,
            product.metadata.localizedDescription,
            product.metadata.isoCurrencyCode,
            product.metadata.localizedPrice.ToString(),
            product.metadata.localizedPriceString
          }));
      }

    }

    if (m_Controller.products.all.Length > 0)
    {
      m_SelectedItemIndex = 0;
    }

  }

  /// <summary>
  /// The product id is matched against kakinItemList. An id with no match grants nothing but still
  /// returns Complete, so that purchase is finalized without a reward.
  /// </summary>
  public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
  {
    Debug.Log("購入成功。買ったのは: " + e.purchasedProduct.definition.id);

    Debug.Log("Receipt: " + e.purchasedProduct.receipt);

    // All done, no pending purchase.
    m_PurchaseInProgress = false;

    for (int i = 0; i < kakinItemList.Length; i++)
    {
      if (string.Equals(e.purchasedProduct.definition.id, kakinItemList[ i ].productName))
      {
        // Saved before returning Complete, so the tickets persist before the store finishes the
        // transaction.
        SavableSingleton<SaveData>.Instance.ticket += kakinItemList[ i ].amount;
        SavableSingleton<SaveData>.Instance.Save();
        break;
      }
    }


    return PurchaseProcessingResult.Complete;
  }



  public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
  {
    Debug.Log("購入失敗。購入しようとしたのは⇒ " + item.definition.id);
    Debug.Log("失敗の理由は:" + r);

    // Something went wrong - nothing in particular to do here.
    m_PurchaseInProgress = false;

  }


  /// <summary>
  /// Only logs; m_Controller stays null, so PressKakin cannot start a purchase.
  /// </summary>
  public void OnInitializeFailed(InitializationFailureReason error)
  {
    // Purchasing set-up has not succeeded. Check inspector for further info.
    Debug.Log("課金の初期化処理失敗");

    switch (error)
    {
      case InitializationFailureReason.AppNotKnown:
        Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
        break;

      case InitializationFailureReason.PurchasingUnavailable:
        // Ask the user if billing is disabled in device settings.
        Debug.Log("Billing disabled!");
        break;

      case InitializationFailureReason.NoProductsAvailable:
        // Developer configuration error; check product metadata.
        Debug.Log("No products available for purchase!");
        break;
    }
  }


  public void Awake()
  {
    var module = StandardPurchasingModule.Instance();

    module.useMockBillingSystem = true;

    //Product一つに対してDefinition作る
    var builder = ConfigurationBuilder.Instance(module);

    //Googleアプリ課金キーをセットする
    builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

    // Each product is registered under its plain name, with a prefixed id for the Apple store.
    for (int i = 0; i < kakinItemList.Length; i++)
    {
      builder.AddProduct(kakinItemList[ i ].productName, ProductType.Consumable, new IDs
        {
          { "com.ralbevia.sekaisen." + kakinItemList[ i ].productName,"AppleAppStore"  }
        });
    }

    //一通り設定が終わったら初期化を行います
    UnityPurchasing.Initialize(this, builder);
  }


  public void Update()
  {
  }

  private void OnDeferred(Product item)
  {
    Debug.Log("Purchase deferred: " + item.definition.id);
    // "Ask to buy" was displayed to the user who initiated the purchase from a
    // parent account, which requires parental approval to proceed, but that
    // approval is pending.
  }


  /// <summary>
  /// selectNum indexes controller.products.all, and m_Controller is null until OnInitialized has
  /// run.
  /// </summary>
  public void PressKakin(int selectNum)
  {
    // Don't try to purchase if another one is in progress
    if (m_PurchaseInProgress)
    {
      // The flag clears only in ProcessPurchase or OnPurchaseFailed, so until one of them is
      // called every later press is ignored.
      return;
    }

    // Buy the consumable product using its general identifier.
    // Expect a response either through ProcessPurchase or OnPurchaseFailed
    // asynchronously.
    m_Controller.InitiatePurchase(m_Controller.products.all[ selectNum ]);


    // Mark that we're awaiting a purchase. ProcessPurchase confirms this.
    m_PurchaseInProgress = true;
  }

}
