/*
 * Lets the player move an amount from the bonus balance to coins in steps of 100 or 1000, or all
 * at once. Open seeds the working and starting values. The Press handlers change only the working
 * pair until PressOK sends both pairs. A successful answer commits the pair to MyInfo, hides the
 * panel and animates both counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UICoinChange : TCPPacket {
  public UnityEngine.UI.Text coinText;
  public UnityEngine.UI.Text bonusText;
  public UnityEngine.UI.Text giftMoneyText;
  public UnityEngine.UI.Text coinMoneyText;

  public SoundClipPack soundClipPack;
  public AudioSource audioSource;

  public LobbyAlertDlg alertDlg;

  /// <summary>
  /// Working amounts, edited by the Press handlers. The start values are the snapshot taken at
  /// Open, sent with the request and used as the animation start.
  /// </summary>
  int gift = 0;
  int coin = 0;
  int startGift = 0;
  int startCoin = 0;

  ReadPackets rPackets = new ReadPackets();

  void Start ()
  {
    UUIRootWindow.Instance.InitRootUICanvas("Canvas");
  }

  void Update ()
  {
  }

  public override void ReadPacket(uint protocol, byte[] packet, uint length)
  {
    switch (protocol)
    {
      case (uint)Protocol.MSG_GIFT2COIN_ANS:
        {
          S_MSG_GIFT2COIN_ANS info = rPackets.READ_MSG_GIFT2COIN_ANS(packet);
          // Any other result leaves the panel open and the balances unchanged.
          if (info.result == 1)
          {
            MyInfo.Instance.SetBonus(gift);
            MyInfo.Instance.SetCoin(coin);
            StartCoroutine(SpinCodePack.Instance.SetLog(null, 0, 0, 0, string.Empty));

            Transform panel = gameObject.transform.GetChild(0);
            panel.gameObject.SetActive(false);

            StartCoroutine(GiftMinus(startGift, gift));
            StartCoroutine(CoinPlus(startCoin, coin));
          }
        }
        break;
    }
  }

  /// <summary>
  /// An already open panel returns early, so working values in progress are not reset.
  /// </summary>
  public void Open()
  {
    Transform panel = gameObject.transform.GetChild(0);
    if (panel.gameObject.activeSelf)
      return;

    panel.gameObject.SetActive(true);

    gift = MyInfo.Instance.GetBonus();
    coin = MyInfo.Instance.GetCoin();
    startGift = gift;
    startCoin = coin;
    giftMoneyText.text = GameInfo.GetMoneyString(gift);
    coinMoneyText.text = GameInfo.GetMoneyString(coin);
  }

  /// <summary>
  /// Moves 100 only if enough remains: 250 becomes 150 and coins gain 100, while 50 stays
  /// unchanged. The text is refreshed either way.
  /// </summary>
  public void Press100()
  {
    if (gift >= 100)
    {
      gift = gift - 100;
      coin = coin + 100;
    }

    giftMoneyText.text = GameInfo.GetMoneyString(gift);
    coinMoneyText.text = GameInfo.GetMoneyString(coin);
  }
  public void Press1000()
  {
    if (gift >= 1000)
    {
      gift = gift - 1000;
      coin = coin + 1000;
    }

    giftMoneyText.text = GameInfo.GetMoneyString(gift);
    coinMoneyText.text = GameInfo.GetMoneyString(coin);
  }
  public void PressAllin()
  {
    coin = coin + gift;
    gift = 0;

    giftMoneyText.text = GameInfo.GetMoneyString(gift);
    coinMoneyText.text = GameInfo.GetMoneyString(coin);
  }
  /// <summary>
  /// The guard checks the balances, not whether anything was moved.
  /// </summary>
  public void PressOK()
  {
    if ((gift == 0) && (coin == 0))
      return;

    NStream nstream = WritePackets.WRITE_MSG_GIFT2COIN_REQ(startGift, startCoin, gift, coin);

    ClientSession.Instance.WritePacket((uint)Protocol.MSG_GIFT2COIN_REQ, nstream.Packets, nstream.PacketSize);
  }

  public void PressCancel()
  {
    Transform panel = gameObject.transform.GetChild(0);
    panel.gameObject.SetActive(false);
  }

  /// <summary>
  /// Counts down in tenths (at least 1) every 0.05 s. 1000→300 uses steps of 70 and shows 1000…300
  /// in 11 steps, then sets the final text from MyInfo.
  /// </summary>
  IEnumerator GiftMinus(int startgift, int endgift)
  {
    int degree = (startgift - endgift) / 10;

    if (degree == 0)
      degree = 1;

    for (int i = startgift; i >= endgift; )
    {
      yield return new WaitForSeconds(0.05f);
      string str = string.Format("{0:#,0}", i);
      bonusText.text = str;

      audioSource.PlayOneShot(soundClipPack.oneCoin);

      i = i - degree;
    }

    bonusText.text = MyInfo.Instance.WriteBonus();
  }

  /// <summary>
  /// Counts up in the same way, but stops below the target: 500→1200 shows 500…1130. Equal values
  /// run no steps.
  /// </summary>
  IEnumerator CoinPlus(int startcoin, int endcoin)
  {
    int degree = (endcoin - startcoin) / 10;

    if (degree == 0)
      degree = 1;

    for (int i = startcoin; i < endcoin; )
    {
      yield return new WaitForSeconds(0.05f);
      string str = string.Format("{0:#,0}", i);
      coinText.text = str;

      audioSource.PlayOneShot(soundClipPack.oneCoin);

      i = i + degree;
    }

    coinText.text = MyInfo.Instance.WriteCoin();
  }
}
