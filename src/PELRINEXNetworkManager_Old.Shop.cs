/*
 * Sends shop purchases: regular items by shop group and product, and debug grants by item type,
 * table entry and count. It also covers Google Play purchase verification and consumption. The
 * first two use LogEventRequest like the rest of the class, while the Google Play pair use
 * GameSparks purchase and virtual-good requests. All four finish in SetResult, which releases
 * isSending and runs the stored success or error handler.
 */
using PELRINEX.Libs;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PELRINEXNetworkManager_Old : PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>
{
    #region :[ Helper Method ] 상점
    //상점 구매
    private IEnumerator ProcSendShopBuyItem(params object[] param)
    {
        yield return null;

        // Group, then product: (1, 30) sends ShopGroupIndex 1 and ShopProductIndex 30.
        int shopGroupIndex = Convert.ToInt32(param[0]);
        int shopProductIndex = Convert.ToInt32(param[1]);

        new LogEventRequest().SetEventKey("TestShopBuyItem")
            .SetEventAttribute("ShopGroupIndex", shopGroupIndex)
            .SetEventAttribute("ShopProductIndex", shopProductIndex)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    m_Result = response.ScriptData.JSON;
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }

    private IEnumerator ProcSendDebugShopBuyItem(params object[] param)
    {
        yield return null;

        // Item type, table entry and count, in that order.
        int gameItemTypeIndex = Convert.ToInt32(param[0]);
        int tableIndex = Convert.ToInt32(param[1]);
        int itemCount = Convert.ToInt32(param[2]);

        new LogEventRequest().SetEventKey("TestDebugShopBuyItem")
            .SetEventAttribute("GameItemTypeIndex", gameItemTypeIndex)
            .SetEventAttribute("TableIndex", tableIndex)
            .SetEventAttribute("ItemCount", itemCount)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    m_Result = response.ScriptData.JSON;
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }

    //상점 구매 - 구글 결제 추가
    private IEnumerator ProcSendGooglePurchase(params object[] param)
    {
        yield return null;

        // param[0] is the signature and param[1] the signed purchase data; a non-string element
        // becomes null through the as-cast.
        string signature = param[0] as string;
        string signedData = param[1] as string;

        // This request uses GooglePlayBuyGoodsRequest with a BuyVirtualGoodResponse handler
        // instead of LogEventRequest.
        new GooglePlayBuyGoodsRequest()
            .SetSignature(signature)
            .SetSignedData(signedData)
            .Send(delegate (BuyVirtualGoodResponse response)
            {
                if (!response.HasErrors)
                {
                    // Here the whole response JSONString is stored, not ScriptData, so SetResult
                    // looks for its sections at the top level of the purchase response.
                    m_Result = response.JSONString;
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }

    private IEnumerator ProcSendGoogleConsume(params object[] param)
    {
        yield return null;

        string shortCode = param[0] as string;
        // Quantity is fixed at 1; the short code from param[0] selects the good to consume.
        int quantity = 1;

        new ConsumeVirtualGoodRequest()
            .SetShortCode(shortCode)
            .SetQuantity(quantity)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    m_Result = response.ScriptData.JSON;
                }
                else
                {
                    m_Result = response.Errors.JSON;
                }
                SetResult(response.HasErrors);
            });
    }
    #endregion
}
