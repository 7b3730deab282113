/*
 * Runs the skin shop with four tabs, 0 balls, 1 rings, 2 effects and 3 coin packs, chosen through
 * SelectPanel; UpdateInfo rewires each tab's item handlers whenever the tab opens. Ball and ring
 * clicks equip owned items, show unlock details, buy with gold, or open the look-video panel. The
 * effects tab previews particles on the live player: it turns on the player camera, changes the
 * player's Rigidbody2D and starts the AutoJumpPlayer coroutine, which SkinClickClose and the other
 * tabs undo.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine.UI;

public partial class UIManager : MonoBehaviour {

    // 打开皮肤界面
    public void OpenSkinPanel()
    {
        // Only the ball list is refreshed here; SelectPanel(0) below rewires and redraws it again.
        UpdateBallInfo();
        GameManager.soundManager.PlayClickSound();
        m_SkinPanel.Coin = m_SaveManager.gold;
        m_SkinPanel.AllNum = 80;
        m_SkinPanel.Process = m_SaveManager.skinCount;
        m_SkinPanel.OpenPanel();
        SelectPanel(0);
    }

    // 关闭皮肤界面
    public void SkinClickClose()
    {
        GameManager.soundManager.PlayClickSound();
        // Undoes the effects tab preview: particles are removed, the camera is reset and the
        // player camera hidden, the jump coroutine is stopped, and angular drag goes from 200 back
        // to PlayerManager.angularReduce.
        GameManager.ParticleManager.Remove();
        GameManager.CameraManager.Init();
        GameManager.CameraManager.playerCamera.gameObject.SetActive(false);
        // The coroutine is started by name, so it must be stopped by name.
        StopCoroutine("AutoJumpPlayer");
        GameManager.PlayerManager.player.GetComponent<Rigidbody2D>().angularDrag = GameManager.PlayerManager.angularReduce;
        m_SkinPanel.ClosePanel();
    }

    //球类
    public void SkinClickBallBtn()
    {
        SelectPanel(0);
    }

    // 戒指类
    public void SkinClickRingBtn()
    {
        SelectPanel(1);
    }

    // 特效类
    public void SkinClickEffectBtn()
    {
		SelectPanel(2);
    }

	// 撒币类
	public void SkinClickCoinBtn()
	{
		SelectPanel(3);
	}

    /// <summary>
    /// Switches to tab id. For non-effect tabs the list's ShowLevels is hidden and its scroll reset
    /// to the top. Then every tab icon is shown and every panel hidden, except the chosen tab,
    /// where this is reversed. ItemPanel must have at least as many entries as ItemIcon.
    /// </summary>
    private void SelectPanel(int id)
    {
        GameManager.soundManager.PlayClickSound();
        
        m_SkinPanel.panelId = id;
		// 清除之前的位置
		if (m_SkinPanel.panelId != 2) {
			ShowLevels showLevels = m_SkinPanel.ItemPanel[m_SkinPanel.panelId].GetComponent<ShowLevels>();
			if (showLevels != null) {
				showLevels.Hide();
			}

			// A vertical scrollbar value of 1 is the top of the list.
			m_SkinPanel.ItemPanel [m_SkinPanel.panelId].GetComponent<ScrollRect> ().verticalScrollbar.value = 1;
		}
        var length = m_SkinPanel.ItemIcon.Length;
        for (var iNum = 0; iNum < length; ++iNum)
        {
            m_SkinPanel.ItemIcon[iNum].SetActive(true);
            m_SkinPanel.ItemPanel[iNum].SetActive(false);
            if (iNum == id)
            {
                m_SkinPanel.ItemIcon[iNum].SetActive(false);
                m_SkinPanel.ItemPanel[iNum].SetActive(true);
                // Effect tab 2 has no ShowLevels step.
                if (id != 2)
                {
                    ShowLevels showLevels = m_SkinPanel.ItemPanel[iNum].GetComponent<ShowLevels>();
                    if (showLevels != null)
                    {
                        showLevels.ShowStart();
                    }

                }
            }
        }

        UpdateInfo(id);
    }

    /// <summary>
    /// Rewires the chosen tab's handlers each time it opens, since the effect tab's state and the
    /// item flags change between visits.
    /// </summary>
    private void UpdateInfo(int id){
        switch (id) {
            case 0:
                GameManager.CameraManager.Init();
                // Tabs other than effects stop the jump loop and hide the player camera that the
                // effects tab left on.
                StopCoroutine("AutoJumpPlayer");
                GameManager.CameraManager.playerCamera.gameObject.SetActive(false);
                foreach (BallSkinInfo _ball in m_SkinPanel.ballsInfo)
                {
                    // Copied to locals so each handler refers to its own item.
                    BallSkinInfo ballInfo = _ball;
                    ItemDetail _detail = ballInfo.m_Detail;
                    ballInfo.Item_OnClick = () => {
                        // Click order: owned items are equipped; when achievements are in use,
                        // locked items open the details panel; otherwise the item is bought when
                        // gold covers the price, or the look-video panel opens set to return to
                        // the skin panel.
                        if (ballInfo.m_IsBought || ballInfo.m_IsUnLocked)
                        {
                            if (!ballInfo.m_IsChecked)
                            {
                                // An unchecked item counts one skin use the first time it is
                                // equipped; SetChecked below stops it from counting again.
                                m_SaveManager.unlockDataManager.CheckUseSkinCount();
                            }
                            Debug.Log("已经购买，点击装备");
                            m_SaveManager.ChangePlayerSkin(_detail.id.ToString());
                            GameManager.PlayerManager.CheckPlayerSprite(_detail.id.ToString());
                            m_shopDataManager.SetChecked(_detail.id);
                            UpdateBallInfo();
                            m_OpenPanel.FaceSkin = GameManager.PlayerManager.GetPlayerSprite((int.Parse(m_SaveManager.playerSkin)-1).ToString()).sprite;
                            CheckAchievementFinish();
                        }
                        else if (GameManager.Instance.IsUseAchievement)
                        {
                            Debug.Log("打开购买界面..." + _detail.id);
                            if (ballInfo.m_IsBought || ballInfo.m_IsUnLocked)
                            {
                                return;
                            }
                            m_ShowItemsPanel.ID = ballInfo.m_Detail.id;
                            m_ShowItemsPanel.Describe = ballInfo.m_Detail.unlockCondition;
                            Debug.Log("------"+ ballInfo.m_Detail.unlockCondition);
                            // Progress text is the saved amount over the required amount, e.g.
                            // "3/10".
                            m_ShowItemsPanel.Process = m_SaveManager.unlockDataManager.GetSaveList(ballInfo.m_Detail.unlockType,ballInfo.m_Detail.unlockLevel) + "/" +  m_SaveManager.unlockDataManager.GetDataList(ballInfo.m_Detail.unlockType,ballInfo.m_Detail.unlockLevel);
                            m_ShowItemsPanel.Number = m_SaveManager.unlockDataManager.GetDataList(ballInfo.m_Detail.unlockType,ballInfo.m_Detail.unlockLevel).ToString();
                            m_ShowItemsPanel.Price = ballInfo.m_Detail.price;
                            m_ShowItemsPanel.itemType = ItemType.Ball;
                            m_ShowItemsPanel.OpenPanel();
                        }
                        else if (ballInfo.m_Detail.price <= m_SaveManager.gold)
                        {
                            Debug.Log(("购买..."));
                            m_SaveManager.ChangeGold(-ballInfo.m_Detail.price);
                            m_shopDataManager.BuySkin(ballInfo.m_Detail.id);
                            m_SaveManager.ChangeSkinCount();
                            UpdateBallInfo();
                            m_SkinPanel.Coin = m_SaveManager.gold;
                            m_SkinPanel.Process = m_SaveManager.skinCount;
                            m_SkinPanel.AllNum = 80;
                            MobileManager.CheckPoint("getskin", string.Empty, ballInfo.m_Detail.id.ToString(), string.Empty);
                        }
                        else
                        {
                            Debug.Log(("钱不够..."));
                            m_lookVideoPanel.IsBackToSkin = true;
                            m_lookVideoPanel.OpenPanel();
                        }
                    };
                    // Flags are set after wiring because the handler reads them at click time;
                    // UpdateBallInfo refreshes them after each change.
                    ballInfo.m_IsBought = m_shopDataManager.CheckIsBought(_detail.id);
                    ballInfo.m_IsUnLocked = m_shopDataManager.CheckIsUnlock(_detail.id);
                    ballInfo.m_IsChecked = m_shopDataManager.CheckIsChecked(_detail.id);
                    // Worn means this id equals the saved player skin; a non-numeric saved value
                    // would make int.Parse throw.
                    ballInfo.m_IsWore = _detail.id == int.Parse(m_SaveManager.playerSkin);
                    Debug.Log("playerSkin ===="+m_SaveManager.playerSkin);
                    Debug.Log("ringSkin ===="+m_SaveManager.ringSkin);
                    ballInfo.UpdateInfo();
                }
                break;
            case 1:
                GameManager.CameraManager.Init();
                StopCoroutine("AutoJumpPlayer");
                GameManager.CameraManager.playerCamera.gameObject.SetActive(false);
                foreach (RingSkinInfo _ring in m_SkinPanel.ringsInfo)
                {
                    RingSkinInfo ringItem = _ring;
                    ItemDetail _detail = ringItem.m_Detail;
                    ringItem.Item_OnClick = () => {
                        if (ringItem.m_IsBought || ringItem.m_IsUnLocked)
                        {
                            if (!ringItem.m_IsChecked)
                            {
                                m_SaveManager.unlockDataManager.CheckUseSkinCount();
                            }
                            Debug.Log("已经购买，点击装备");
                            // Equipping a ring already worn returns early, after the first-use
                            // count above, marked checked so it counts once.
                            if (ringItem.m_IsWore)
                            {
                                m_shopDataManager.SetChecked(_detail.id);
                                UpdateRingInfo();
                                return;
                            }
                            m_SaveManager.ChangeRingSkin(_detail.id.ToString());
                            m_shopDataManager.SetChecked(_detail.id);
                            UpdateRingInfo();
                            CheckAchievementFinish();
                        }
                        else if (GameManager.Instance.IsUseAchievement)
                        {
                            Debug.Log("打开购买界面..." + _detail.id);
                            if (ringItem.m_IsBought || ringItem.m_IsUnLocked)
                            {
                                return;
                            }
                            m_ShowItemsPanel.ID = ringItem.m_Detail.id;
                            m_ShowItemsPanel.Describe = ringItem.m_Detail.unlockCondition;
                            m_ShowItemsPanel.Process = m_SaveManager.unlockDataManager.GetSaveList(ringItem.m_Detail.unlockType,ringItem.m_Detail.unlockLevel) + "/" +  m_SaveManager.unlockDataManager.GetDataList(ringItem.m_Detail.unlockType,ringItem.m_Detail.unlockLevel);
                            m_ShowItemsPanel.Number = m_SaveManager.unlockDataManager.GetDataList(ringItem.m_Detail.unlockType,ringItem.m_Detail.unlockLevel).ToString();
                            m_ShowItemsPanel.Price = ringItem.m_Detail.price;
                            m_ShowItemsPanel.itemType = ItemType.Ring;
                            m_ShowItemsPanel.OpenPanel();
                        }
                        else if (ringItem.m_Detail.price <= m_SaveManager.gold)
                        {
                            Debug.Log(("购买..."));
                            m_SaveManager.ChangeGold(-ringItem.m_Detail.price);
                            m_shopDataManager.BuySkin(ringItem.m_Detail.id);
                            m_SaveManager.ChangeSkinCount();
                            UpdateRingInfo();
                            m_SkinPanel.Coin = m_SaveManager.gold;
                            m_SkinPanel.Process = m_SaveManager.skinCount;
                            MobileManager.CheckPoint("getskin", string.Empty, ringItem.m_Detail.id.ToString(), string.Empty);
                        }
                        else
                        {
                            Debug.Log(("钱不够..."));
                            m_lookVideoPanel.IsBackToSkin = true;
                            m_lookVideoPanel.OpenPanel();
                        }
                    };
                    ringItem.m_IsBought = m_shopDataManager.CheckIsBought(_detail.id);
                    ringItem.m_IsUnLocked = m_shopDataManager.CheckIsUnlock(_detail.id);
                    ringItem.m_IsChecked = m_shopDataManager.CheckIsChecked(_detail.id);
                    ringItem.m_IsWore = _detail.id == int.Parse(m_SaveManager.ringSkin);
                    ringItem.UpdateInfo();
                }
                break;
            case 2:
                // Effect preview setup: stage info is set, any running jump loop is stopped before
                // the new one starts below so only one runs, the player camera is shown, and the
                // player is moved under the game manager.
                GameManager.StageManager.SetInfo();
                StopCoroutine("AutoJumpPlayer");
                GameManager.CameraManager.playerCamera.gameObject.SetActive(true);
                GameManager.PlayerManager.player.SetParent(GameManager.Instance.transform);

                EffectSkinInfo _effect = m_SkinPanel.effectsInfo;
                // Shared by all four handlers below and reset to the first type each time this tab
                // opens.
                int _panelNum = 0;
                ChangePanel(_panelNum);
                _effect.Effect_Buy = () =>
                {
                    // The purchase uses _effect.ID and Price as the effect panel currently holds
                    // them, then refreshes the flags and display for the current type.
                    if (m_SaveManager.gold >= _effect.Price)
                    {
                        Debug.Log("购买特效" + _effect.Price);
                        m_SaveManager.ChangeGold(-_effect.Price);
                        m_shopDataManager.BuySkin(_effect.ID);
                        m_SaveManager.ChangeSkinCount();
                        UpdateEffectInfo(_panelNum);
                        m_SkinPanel.Coin = m_SaveManager.gold;
                        m_SkinPanel.Process = m_SaveManager.skinCount;
                        _effect.UpdateShow();
                        MobileManager.CheckPoint("getskin", string.Empty, _effect.ID.ToString(), string.Empty);
                    }
                    else
                    {
                        Debug.Log("钱不够");
                        // Without enough gold, the look-video panel opens flagged to return to the
                        // skin panel and to turn the player camera back on when it closes, so the
                        // camera is hidden in the meantime.
                        m_lookVideoPanel.OpenPanel();
                        m_lookVideoPanel.IsLookVideo = true;
                        m_lookVideoPanel.IsBackToSkin = true;
                        GameManager.CameraManager.playerCamera.gameObject.SetActive (false);
                    }
                };
                _effect.Effect_Equip = () =>
                {
                    // Saves the selected effect id together with its type and color.
                    m_SaveManager.ChangePlayerParticle(_effect.ID.ToString(),_effect.CurrentType.ToString(),_effect.CurrentColor.ToString());
                    Debug.Log(_effect.ID + "..." + _effect.CurrentType.ToString() + "..." + _effect.CurrentColor.ToString());
                    UpdateEffectInfo(_panelNum);
                    _effect.UpdateShow();
                };
                _effect.Effect_Left = () =>
                {
                    --_panelNum;
                    // Clamped to the type range: with 3 types, Right at index 2 moves to 3, is put
                    // back to 2 and returns without redrawing; Left at 0 behaves the same way.
                    if (_panelNum < 0)
                    {
                        _panelNum = 0;
                        return;
                    }

                    ChangePanel(_panelNum);
                };
                _effect.Effect_Right = () =>
                {
                    ++_panelNum;
                    if (_panelNum > _effect.type.Length-1)
                    {
                        _panelNum = _effect.type.Length-1;
                        return;
                    }

                    ChangePanel(_panelNum);
                };
                // Player physics for the preview: stopped, simulated, no gravity, high angular
                // drag and a small push right; SkinClickClose restores the drag.
                Rigidbody2D _body = GameManager.PlayerManager.player.GetComponent<Rigidbody2D>();
                _body.velocity = Vector2.zero;
                _body.simulated = true;
                _body.gravityScale = 0;
                _body.angularDrag = 200;
                _body.AddForce(Vector2.right * 3, ForceMode2D.Force);
                GameManager.CameraManager.UpdatePlayerTarget (GameManager.PlayerManager.player);
                GameManager.PlayerManager.player.localPosition = Vector3.up * 0.3f;
                StartCoroutine("AutoJumpPlayer");
                break;
            case 3: //金币商店
                GameManager.CameraManager.Init();
                StopCoroutine("AutoJumpPlayer");
                GameManager.CameraManager.playerCamera.gameObject.SetActive (false);
                // Coin packs are paid with real money through MobileManager.UseRMBBuy; its
                // callback adds the pack's coins, shows them on the get-items panel and updates
                // the shop's coin text.
                foreach (var _sell in m_SkinPanel.sellInfo)
                {
                    var sellItem = _sell;
                    sellItem.Sell_Buy = () =>
                    {
                        Debug.Log("购买金币");
                        MobileManager.UseRMBBuy(sellItem.sellDetail.id, (string name) => {
                            m_SaveManager.ChangeGold((int)sellItem.sellDetail.coin);
                            GameManager.UIManager.GetItemsPanel.ShowItem((int)sellItem.sellDetail.coin,false);
                            m_SkinPanel.Coin = m_SaveManager.gold;
                        });
                    };
                }
                break;
        }
    }

    /// <summary>
    /// Rereads each ball's bought, unlocked, checked and worn flags from the shop data and the
    /// saved player skin id, then redraws it.
    /// </summary>
    public void UpdateBallInfo()
    {
        foreach (BallSkinInfo _ball in m_SkinPanel.ballsInfo)
        {
            _ball.m_IsBought = m_shopDataManager.CheckIsBought(_ball.m_Detail.id);
            _ball.m_IsUnLocked = m_shopDataManager.CheckIsUnlock(_ball.m_Detail.id);
            _ball.m_IsChecked = m_shopDataManager.CheckIsChecked(_ball.m_Detail.id);
            _ball.m_IsWore = _ball.m_Detail.id == int.Parse(m_SaveManager.playerSkin);
            _ball.UpdateInfo();
        }
    }

    /// <summary>
    /// Same refresh as for balls, with worn compared against the saved ring skin id.
    /// </summary>
    public void UpdateRingInfo()
    {
        foreach (RingSkinInfo _ring in m_SkinPanel.ringsInfo)
        {
            _ring.m_IsBought = m_shopDataManager.CheckIsBought(_ring.m_Detail.id);
            _ring.m_IsUnLocked = m_shopDataManager.CheckIsUnlock(_ring.m_Detail.id);
            _ring.m_IsChecked = m_shopDataManager.CheckIsChecked(_ring.m_Detail.id);
            _ring.m_IsWore = _ring.m_Detail.id == int.Parse(m_SaveManager.ringSkin);
            Debug.Log("物品id："+ _ring.m_Detail.id+ "--购买："+_ring.m_IsBought+"--解锁："+_ring.m_IsUnLocked);
            _ring.UpdateInfo();
        }
    }

    /// <summary>
    /// Selects effect type PanelID, defaults to the green variant and its id, and wires the type
    /// button to refresh and preview. It then previews at once, so the shown particle matches the
    /// selection.
    /// </summary>
    public void ChangePanel(int PanelID)
    {
        EffectSkinInfo _effectInfo = m_SkinPanel.effectsInfo;
        _effectInfo.UpdateBtn(PanelID);
        _effectInfo.CurrentType = _effectInfo.type[PanelID].ClickType;
        _effectInfo.CurrentColor = ParticleColor.Green;
        _effectInfo.type[PanelID].ColorBtn = _effectInfo.type[PanelID].m_Green;
        _effectInfo.ID = _effectInfo.type[PanelID].m_Green.id;
        _effectInfo.type[PanelID].Btn_Click = () =>
        {
            UpdateEffectInfo(PanelID);
            _effectInfo.UpdateShow();
            ChangeParticle(_effectInfo.CurrentColor,_effectInfo.CurrentType);
        };
        UpdateEffectInfo(PanelID);
        _effectInfo.UpdateShow();
        ChangeParticle(_effectInfo.CurrentColor,_effectInfo.CurrentType);
    }

    /// <summary>
    /// Refreshes the six color variants of one effect type: bought comes from the shop data, and
    /// worn is set when the variant's id equals the saved particle id.
    /// </summary>
    public void UpdateEffectInfo(int index)
    {
        Effect_TypePanel _effectPanel = m_SkinPanel.effectsInfo.type[index];
        _effectPanel.m_Blue.isBougth = m_shopDataManager.CheckIsBought(_effectPanel.m_Blue.id);
        _effectPanel.m_Green.isBougth = m_shopDataManager.CheckIsBought(_effectPanel.m_Green.id);
        _effectPanel.m_Modular.isBougth = m_shopDataManager.CheckIsBought(_effectPanel.m_Modular.id);
        _effectPanel.m_Purple.isBougth = m_shopDataManager.CheckIsBought(_effectPanel.m_Purple.id);
        _effectPanel.m_Red.isBougth = m_shopDataManager.CheckIsBought(_effectPanel.m_Red.id);
        _effectPanel.m_Yellow.isBougth = m_shopDataManager.CheckIsBought(_effectPanel.m_Yellow.id);
        
        _effectPanel.m_Blue.isWore = _effectPanel.m_Blue.id == int.Parse(m_SaveManager.particle);
        _effectPanel.m_Green.isWore = _effectPanel.m_Green.id == int.Parse(m_SaveManager.particle);
        _effectPanel.m_Modular.isWore = _effectPanel.m_Modular.id == int.Parse(m_SaveManager.particle);
        _effectPanel.m_Purple.isWore = _effectPanel.m_Purple.id == int.Parse(m_SaveManager.particle);
        _effectPanel.m_Red.isWore = _effectPanel.m_Red.id == int.Parse(m_SaveManager.particle);
        _effectPanel.m_Yellow.isWore = _effectPanel.m_Yellow.id == int.Parse(m_SaveManager.particle);
    }

    /// <summary>
    /// The particle manager's color and type are set before ShowParticle so the preview uses them.
    /// </summary>
    public void ChangeParticle(ParticleColor color, ParticleType type)
    {
        GameManager.ParticleManager.Color = color;
        GameManager.ParticleManager.Type = type;
        GameManager.ParticleManager.ShowParticle();
        GameManager.ParticleManager.ShowFollowEffect(false);
    }
    /// <summary>
    /// Pushes the player right every 5 seconds until stopped by name; WaitForSeconds uses scaled
    /// time, so the loop stalls while timeScale is 0.
    /// </summary>
    IEnumerator AutoJumpPlayer()
    {
        while (true)
        {
            yield return new WaitForSeconds(5f);
            GameManager.PlayerManager.player.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 3, ForceMode2D.Force);
        }
    }
}
