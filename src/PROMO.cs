/*
 * Asks the promo server whether the player won a prize at a level and shows the result in a popup.
 * A prize code naming a daily item shows its icon and grants a fixed reward at once. Promo codes,
 * or descriptions that match them, set a congratulation text, and anything else shows the server's
 * description or error message. closePromoUI resets the popup so the next draw starts with the
 * text panel visible and the item panel hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[System.Serializable]
public class PromoResponse {
    public int status_code;
    public string msg;
    public string Prize_Description;
    public string Prize_Code;
}

public class PROMO : MonoBehaviour {

    /// <summary>
    /// Static handle set in Awake, so other scripts can start DrawPrize without a reference; it
    /// points at whichever instance woke last.
    /// </summary>
    public static PROMO promo;

    public GameObject promoObj;
    public Text promoText;
    public GameObject promoTextObj;

    public GameObject itemPrizeObj;
    public Text itemPrizeText;
    public Image itemPrizeImg;
    public Sprite[] prizeSprites;

    /// <summary>
    /// A full endpoint with its own address rather than API.instance.ip; it ends in "?" so the
    /// query string can be appended directly.
    /// </summary>
    public string promoAPi = "http://203.0.113.10:5858/api/promo/check_prize.aspx?";

    void Awake () {
        promo = this;
    }

    /// <summary>
    /// DrawPrize is an iterator, so callers must run it with StartCoroutine; calling it alone sends
    /// nothing.
    /// </summary>
    public IEnumerator DrawPrize(string facebook_id, string msisdn, string level)
    {
        // The source is always sent as Android, whatever platform runs the game.
        string PARAMETERS = "fb_id=" + facebook_id + "&msisdn=" + msisdn + "&level=" + level + "&src=Android";
        WWW raw = new WWW(promoAPi + PARAMETERS);
        yield return raw;
        if (raw.error != null)
        {
            // A transport error restarts the draw immediately with the same arguments, so the
            // popup opens only once some response arrives.
            StartCoroutine(DrawPrize(facebook_id, msisdn, level));
        }
        else
        {
            // Any server reply opens the popup, including a failure, whose msg is then shown in
            // the text.
            promoObj.SetActive(true);
            Debug.Log(raw.text);
            {
                PromoResponse res = JsonUtility.FromJson<PromoResponse>(raw.text);
                // The item panel starts hidden so a text-only outcome never shows a stale icon
                // from an earlier draw.
                itemPrizeObj.SetActive(false);
                if (res.status_code == 200) {
                    // Daily item codes 01 to 09 map to prizeSprites[0] to [8] and swap the text
                    // panel for the item panel. Each grants one unit, except code 01, which adds
                    // 15 gems, and code 03, which refills lives.
                    if (res.Prize_Code == "pk_daily_item01")
                    {
                        itemPrizeObj.SetActive(true);
                        promoTextObj.SetActive(false);
                        itemPrizeImg.sprite = prizeSprites[0];
                        InitScript.Instance.AddGems(15);
                    }
                    else if (res.Prize_Code == "pk_daily_item02")
                    {
                        itemPrizeObj.SetActive(true);
                        promoTextObj.SetActive(false);
                        itemPrizeImg.sprite = prizeSprites[1];
                        InitScript.Instance.BuyBoost(BoostType.Colorful_bomb, 0, 1);
                    }
                    else if (res.Prize_Code == "pk_daily_item03")
                    {
                        itemPrizeObj.SetActive(true);
                        promoTextObj.SetActive(false);
                        itemPrizeImg.sprite = prizeSprites[2];
                        InitScript.Instance.RestoreLifes();
                    }
                    else if (res.Prize_Code == "pk_daily_item04")
                    {
                        itemPrizeObj.SetActive(true);
                        promoTextObj.SetActive(false);
                        itemPrizeImg.sprite = prizeSprites[3];
                        InitScript.Instance.BuyBoost(BoostType.Hand, 0, 1);
                    }
                    else if (res.Prize_Code == "pk_daily_item05")
                    {
                        itemPrizeObj.SetActive(true);
                        promoTextObj.SetActive(false);
                        itemPrizeImg.sprite = prizeSprites[4];
                        InitScript.Instance.BuyBoost(BoostType.Packages, 0, 1);
                    }
                    else if (res.Prize_Code == "pk_daily_item06")
                    {
                        itemPrizeObj.SetActive(true);
                        promoTextObj.SetActive(false);
                        itemPrizeImg.sprite = prizeSprites[5];
                        InitScript.Instance.BuyBoost(BoostType.Stripes, 0, 1);
                    }
                    else if (res.Prize_Code == "pk_daily_item07")
                    {
                        itemPrizeObj.SetActive(true);
                        promoTextObj.SetActive(false);
                        itemPrizeImg.sprite = prizeSprites[6];
                        InitScript.Instance.BuyBoost(BoostType.Bomb, 0, 1);
                    }
                    else if (res.Prize_Code == "pk_daily_item08")
                    {
                        itemPrizeObj.SetActive(true);
                        promoTextObj.SetActive(false);
                        itemPrizeImg.sprite = prizeSprites[7];
                        InitScript.Instance.BuyBoost(BoostType.ExtraMoves, 0, 1);
                    }
                    else if (res.Prize_Code == "pk_daily_item09")
                    {
                        itemPrizeObj.SetActive(true);
                        promoTextObj.SetActive(false);
                        itemPrizeImg.sprite = prizeSprites[8];
                        InitScript.Instance.BuyBoost(BoostType.Random_color, 0, 1);
                    }
                    else if (res.Prize_Code == "pk_promo_item01")
                    {
                        // Promo codes only change the text; the text panel stays as it was and
                        // nothing is granted here.
                        promoText.text = "Congratulations! You won P50.00 Load!";
                    }
                    else if (res.Prize_Code == "pk_promo_item02")
                    {
                        promoText.text = "Congratulations! You won P100.00 Load!";
                    }
                    else if (res.Prize_Code == "pk_promo_item03")
                    {
                        promoText.text = "Congratulations! You won Worth P500.00 Sodexo Gift Certificate!";
                    }
                    else if (res.Prize_Code == "pk_promo_item04")
                    {
                        promoText.text = "Congratulations! You won Powerbank!";
                    }
                    else if (res.Prize_Code == "pk_promo_item05")
                    {
                        promoText.text = "Congratulations! You won Bluetooth Speaker!";
                    }
                    else if (res.Prize_Code == "pk_promo_item06")
                    {
                        promoText.text = "Congratulations! You won Smart Watch!";
                    }
                    else if (res.Prize_Code == "pk_promo_item07")
                    {
                        promoText.text = "Congratulations! You won Huawei Nova 3i Smartphone!";
                    }
                    else if (res.Prize_Description == "pk_promo_item01")
                    {
                        promoText.text = "Congratulations! You won P50.00 Load!";
                    }
                    else if (res.Prize_Description == "pk_promo_item02")
                    {
                        promoText.text = "Congratulations! You won P100.00 Load!";
                    }
                    else if (res.Prize_Description == "pk_promo_item03")
                    {
                        promoText.text = "Congratulations! You won Worth P500.00 Sodexo Gift Certificate!";
                    }
                    else if (res.Prize_Description == "pk_promo_item04")
                    {
                        promoText.text = "Congratulations! You won Powerbank!";
                    }
                    else if (res.Prize_Description == "pk_promo_item05")
                    {
                        promoText.text = "Congratulations! You won Bluetooth Speaker!";
                    }
                    else if (res.Prize_Description == "pk_promo_item06")
                    {
                        promoText.text = "Congratulations! You won Smart Watch!";
                    }
                    else if (res.Prize_Description == "pk_promo_item07")
                    {
                        promoText.text = "Congratulations! You won Huawei Nova 3i Smartphone!";
                    }
                    else
                    {
                        // The fallback shows the description as sent, which covers any prize not
                        // listed in either chain.
                        promoText.text = res.Prize_Description;
                    }
                }
                else
                {
                    // A non-200 status shows the server message in the same text field.
                    promoText.text = res.msg;
                }
            }
        }
    }
    /// <summary>
    /// Only this method turns the text panel back on after an item prize has hidden it.
    /// </summary>
    public void closePromoUI()
    {
        promoObj.SetActive(false);
        itemPrizeObj.SetActive(false);
        promoTextObj.SetActive(true);
    }
}
