/*
 * Lets the player pick one starting spaceship out of nine. Per-ship counts live in PlayerPrefs
 * under keys "NumSpaceship2" to "NumSpaceship10", and the pick is stored in the static
 * ItemManager.startShip, where 0 means none and 1 to 9 mean button index plus one. Each button
 * handler does one of three things: it deselects the current pick, uses one stored unit or a VIP
 * allowance, or opens UIDialogBuyItem to buy the ship with gold. A selection goes through
 * SetStartSpaceShip, which first returns one unit to the previous pick. It then calls UpdateValue,
 * which updates the UICustomItem image, redraws the counts through UpdateItem and hides the popup.
 * Start gives back the unit held by any earlier pick, so the component begins with no ship chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
using System;
using ABIPlugins;

/// <summary>
/// Popup singleton. The public Show() opens it through SingletonPopup, and every successful
/// selection closes it with Hide().
/// </summary>
public class UIChooseSpaceship : SingletonPopup<UIChooseSpaceship>
{
    /// <summary>
    /// Nine buttons are expected: Start wires indices 0 to 8, so a shorter array throws
    /// IndexOutOfRangeException there. Index i stands for the ship whose PlayerPrefs key is
    /// "NumSpaceship" + (i + 2).
    /// </summary>
    public Button[] btnSpaceship;
    /// <summary>
    /// Count labels that run parallel to btnSpaceship. UpdateItem loops over btnSpaceship.Length
    /// and indexes this array with the same i, so it must be at least as long as the button array.
    /// </summary>
    public Text[] txtCountSpaceship;
    /// <summary>
    /// Closes the popup through ClickClose, which leaves ItemManager.startShip as it is.
    /// </summary>
    public Button btnOk;
    // Use this for initialization
    void Start()
    {
        // Button index i calls HandlerClickSpaceship(i + 2); for example, index 0 goes to
        // HandlerClickSpaceship2, which selects startShip 1. Unity calls Start once per component,
        // so these listeners are added only once even if the popup is shown many times.
        btnSpaceship[0].onClick.AddListener(() =>
        {
            HandlerClickSpaceship2();
        });
        btnSpaceship[1].onClick.AddListener(() =>
        {
            HandlerClickSpaceship3();
        });
        btnSpaceship[2].onClick.AddListener(() =>
        {
            HandlerClickSpaceship4();
        });
        btnSpaceship[3].onClick.AddListener(() =>
        {
            HandlerClickSpaceship5();
        });
        btnSpaceship[4].onClick.AddListener(() =>
        {
            HandlerClickSpaceship6();
        });
        btnSpaceship[5].onClick.AddListener(() =>
        {
            HandlerClickSpaceship7();
        });
        btnSpaceship[6].onClick.AddListener(() =>
        {
            HandlerClickSpaceship8();
        });
        btnSpaceship[7].onClick.AddListener(() =>
        {
            HandlerClickSpaceship9();
        });
        btnSpaceship[8].onClick.AddListener(() =>
        {
            HandlerClickSpaceship10();
        });
        btnOk.onClick.AddListener(() =>
        {
            ClickClose();
        });
        // Returns one unit to whichever ship was picked before this component started. For
        // example, startShip 3 gives the key "NumSpaceship4", and that count rises by one. With
        // startShip 0 the key becomes "NumSpaceship1", which no button or label reads.
        PlayerPrefs.SetInt("NumSpaceship" + (ItemManager.startShip + 1), PlayerPrefs.GetInt("NumSpaceship" + (ItemManager.startShip + 1)) + 1);
        // Clearing the pick after the refund keeps the stored count and the selection in step: the
        // unit is back in storage and nothing is selected.
        ItemManager.startShip = 0;
        // Resets the UICustomItem image to index 0. The false flag is passed on every path that
        // clears or abandons a pick; only UpdateValue passes true, after a ship is chosen.
        SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        // Redraws the counts after the refund so the returned unit shows at once.
        UpdateItem();
    }

    /// <summary>
    /// Public entry point that forwards to the base popup Show with null and true.
    /// </summary>
    public void Show()
    {
        Show(null, true);
    }

    /// <summary>
    /// Redraws each label. It shows "∞" where the VIP level grants free use of that ship, otherwise
    /// "x" plus the stored count; a missing key reads as 0 and shows "x0", a count of 3 shows "x3".
    /// The VIP thresholds here line up with the ones the click handlers check before letting a ship
    /// be used without stock.
    /// </summary>
    void UpdateItem()
    {
        for (int i = 0; i < btnSpaceship.Length; i++)
        {
            // VIP above 2 frees indices 0 and 1. The next branch frees every index below vip - 3
            // once VIP is above 5: vip 6 frees 0 to 2, vip 8 frees 0 to 4, vip 9 frees 0 to 5.
            // Labels set to "∞" also get font size and maximum resize size 60, while the count
            // branch sets only the text.
            if (ItemManager.vip > 2 && i < 2)
            {
                txtCountSpaceship[i].text = "∞";
                txtCountSpaceship[i].fontSize = 60;
                txtCountSpaceship[i].resizeTextMaxSize = 60;
            }
            else if (ItemManager.vip > 5 && i < ItemManager.vip - 3)
            {
                txtCountSpaceship[i].text = "∞";
                txtCountSpaceship[i].fontSize = 60;
                txtCountSpaceship[i].resizeTextMaxSize = 60;
            }
            else txtCountSpaceship[i].text = string.Format("x{0}", (PlayerPrefs.GetInt("NumSpaceship" + (i + 2), 0)));

            // From VIP 10 to 12 the last three labels are set to "∞" step by step. With nine
            // buttons that is index 6 at vip 10, plus index 7 at 11, plus index 8 at 12. These
            // checks sit inside the loop, so they run on every pass and rewrite those labels after
            // the branch above has written them.
            if (ItemManager.vip >= 10)
            {
                txtCountSpaceship[btnSpaceship.Length - 3].text = "∞";
                txtCountSpaceship[btnSpaceship.Length - 3].fontSize = 60;
                txtCountSpaceship[btnSpaceship.Length - 3].resizeTextMaxSize = 60;
            }
            if (ItemManager.vip >= 11)
            {
                txtCountSpaceship[btnSpaceship.Length - 2].text = "∞";
                txtCountSpaceship[btnSpaceship.Length - 2].fontSize = 60;
                txtCountSpaceship[btnSpaceship.Length - 2].resizeTextMaxSize = 60;
            }
            if (ItemManager.vip >= 12)
            {
                txtCountSpaceship[btnSpaceship.Length - 1].text = "∞";
                txtCountSpaceship[btnSpaceship.Length - 1].fontSize = 60;
                txtCountSpaceship[btnSpaceship.Length - 1].resizeTextMaxSize = 60;
            }
        }
    }

    /// <summary>
    /// Finishes a selection. The UICustomItem image is set to index + 1, the same number
    /// SetStartSpaceShip stores in startShip, before the counts are redrawn.
    /// </summary>
    void UpdateValue(int index)
    {
        SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(index + 1, true);
        UpdateItem();
        // Closes the popup after any successful pick, whether it was paid from stock, granted by
        // VIP or bought with gold.
        Hide();
    }

    /// <summary>
    /// Makes button index the current pick. Callers have already taken payment before calling,
    /// either by lowering the stored count or by deducting gold. This method only settles the
    /// previous pick and the display.
    /// </summary>
    void SetStartSpaceShip(int index)
    {
        // When switching from another ship, that ship's unit goes back. Going from startShip 2 to
        // index 4, "NumSpaceship3" rises by one, while the caller has already lowered
        // "NumSpaceship6". With startShip 0 there is nothing to return.
        if (ItemManager.startShip != 0)
        {
            PlayerPrefs.SetInt("NumSpaceship" + (ItemManager.startShip + 1), PlayerPrefs.GetInt("NumSpaceship" + (ItemManager.startShip + 1), 0) + 1);
        }
        // Stored as index + 1 so that 0 can mean no ship. The handlers compare against this value
        // to recognise a second click on the ship already chosen.
        ItemManager.startShip = index + 1;
        UpdateValue(index);
        Hide();
    }

    /// <summary>
    /// Handles the button at index 0 (startShip 1, key "NumSpaceship2"). A click on the ship
    /// already chosen deselects it and returns its unit. Otherwise the ship is taken from stock,
    /// granted by VIP above 2, or offered for 500 gold. The handlers after this one follow the same
    /// shape, each with its own index, key, VIP threshold and prices.
    /// </summary>
    void HandlerClickSpaceship2()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Second click on the selected ship: the pick is cleared and its unit goes back into the
        // count. The popup stays open on this path, unlike the selection path, so the player can
        // choose again straight away.
        if (ItemManager.startShip == 1)
        {
            ItemManager.startShip = 0;
            PlayerPrefs.SetInt("NumSpaceship2", PlayerPrefs.GetInt("NumSpaceship2", 0) + 1);
            UpdateItem();
            SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        }
        else
        {
            // Use is allowed with a positive count or with VIP above 2. The count is lowered by
            // one in both cases, so a VIP player with no stock ends at -1. The label still shows
            // "∞" because UpdateItem checks VIP before the count.
            if (PlayerPrefs.GetInt("NumSpaceship2", 0) > 0 || ItemManager.vip > 2)
            {
                PlayerPrefs.SetInt("NumSpaceship2", PlayerPrefs.GetInt("NumSpaceship2", 0) - 1);
                SetStartSpaceShip(0);
            }
            else
            {
                // No stock and no VIP: the buy dialog opens with item id 5 and price 500. The
                // callback passed here does the gold check and the purchase; when it runs is
                // decided by UIDialogBuyItem.
                SingletonPopup<UIDialogBuyItem>.Instance.Show(5, 500, () =>
                {
                    // Gold is checked again inside the callback, so the balance that counts is the
                    // one at the moment the callback runs.
                    if (Singleton<GoldInapp>.Instance.CheckGold(500))
                    {
                        // A bought ship does not touch "NumSpaceship2"; the purchase selects it
                        // directly. If the player later deselects it or switches away, the refund
                        // still adds one unit to the count.
                        Singleton<GoldInapp>.Instance.UpdateGold(-500, SpendGold.ItemInGame);
                        SetStartSpaceShip(0);
                    }
                    else
                    {
                        // Not enough gold: the localized message is shown through ShowDialog, and
                        // its yes action opens DialogInapp with arguments 0 and true.
                        ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () => {
                            DialogInapp.Instance.Show(0, true);
                        });
                    }
                });
            }
        }
    }
    /// <summary>
    /// Index 1, startShip 2, key "NumSpaceship3". The rules and the 500 gold price match
    /// HandlerClickSpaceship2, but the buy dialog id is 6.
    /// </summary>
    void HandlerClickSpaceship3()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.startShip == 2)
        {
            ItemManager.startShip = 0;
            PlayerPrefs.SetInt("NumSpaceship3", PlayerPrefs.GetInt("NumSpaceship3", 0) + 1);
            UpdateItem();
            SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        }
        else
        {
            if (PlayerPrefs.GetInt("NumSpaceship3", 0) > 0 || ItemManager.vip > 2)
            {
                PlayerPrefs.SetInt("NumSpaceship3", PlayerPrefs.GetInt("NumSpaceship3", 0) - 1);
                SetStartSpaceShip(1);
            }
            else
            {
                SingletonPopup<UIDialogBuyItem>.Instance.Show(6, 500, () =>
                {
                    if (Singleton<GoldInapp>.Instance.CheckGold(500))
                    {
                        Singleton<GoldInapp>.Instance.UpdateGold(-500, SpendGold.ItemInGame);
                        SetStartSpaceShip(1);
                    }
                    else
                    {
                        ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () => {
                            DialogInapp.Instance.Show(0, true);
                        });
                    }
                });
            }
        }
    }
    /// <summary>
    /// Index 2, startShip 3, key "NumSpaceship4". From this handler on, the gold price takes one of
    /// two values and a successful purchase is logged to AnalysticManager with the ship's name.
    /// </summary>
    void HandlerClickSpaceship4()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.startShip == 3)
        {
            ItemManager.startShip = 0;
            PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) + 1);
            UpdateItem();
            SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        }
        else
        {
            // Free use here needs VIP above 5, which matches UpdateItem, where vip 6 frees indices
            // 0 to 2. The count is still lowered when VIP alone let the click through.
            if (PlayerPrefs.GetInt("NumSpaceship4", 0) > 0 || ItemManager.vip > 5)
            {
                PlayerPrefs.SetInt("NumSpaceship4", PlayerPrefs.GetInt("NumSpaceship4", 0) - 1);
                SetStartSpaceShip(2);
            }
            else
            {
                // The price depends on the PlayerPrefs key returned by
                // UpgradeWP.GetSpaceShipPrefs(4). A value of 1 gives 1500 gold; any other value,
                // including a missing key read as 0, gives 2000.
                if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(4), 0) == 1)
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(7, 1500, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(1500))
                        {
                            // The analytics call is made only after CheckGold passes, and before
                            // the gold is deducted.
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship4", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-1500, SpendGold.ItemInGame);
                            SetStartSpaceShip(2);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
                else
                {
                    // Without the flag the higher price of 2000 applies. The success and failure
                    // paths are the same as in the branch above.
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(7, 2000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(2000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship4", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-2000, SpendGold.ItemInGame);
                            SetStartSpaceShip(2);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
            }
        }
    }
    /// <summary>
    /// Index 3, startShip 4, key "NumSpaceship5". VIP above 6 allows free use, matching UpdateItem
    /// at vip 7, which frees indices 0 to 3. The price is 2000 with the UpgradeWP flag at 1,
    /// otherwise 3000, under buy dialog id 8.
    /// </summary>
    void HandlerClickSpaceship5()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.startShip == 4)
        {
            ItemManager.startShip = 0;
            PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) + 1);
            UpdateItem();
            SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        }
        else
        {
            if (PlayerPrefs.GetInt("NumSpaceship5", 0) > 0 || ItemManager.vip > 6)
            {
                PlayerPrefs.SetInt("NumSpaceship5", PlayerPrefs.GetInt("NumSpaceship5", 0) - 1);
                SetStartSpaceShip(3);
            }
            else
            {
                if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(5), 0) == 1)
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(8, 2000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(2000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship5", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-2000, SpendGold.ItemInGame);
                            SetStartSpaceShip(3);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
                else
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(8, 3000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(3000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship5", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-3000, SpendGold.ItemInGame);
                            SetStartSpaceShip(3);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
            }
        }
    }
    /// <summary>
    /// Index 4, startShip 5, key "NumSpaceship6". VIP above 7 allows free use, matching vip 8
    /// freeing indices 0 to 4 in UpdateItem. The price is 2500 or 4000, under buy dialog id 9.
    /// </summary>
    void HandlerClickSpaceship6()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.startShip == 5)
        {
            ItemManager.startShip = 0;
            PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) + 1);
            UpdateItem();
            SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        }
        else
        {
            if (PlayerPrefs.GetInt("NumSpaceship6", 0) > 0 || ItemManager.vip > 7)
            {
                PlayerPrefs.SetInt("NumSpaceship6", PlayerPrefs.GetInt("NumSpaceship6", 0) - 1);
                SetStartSpaceShip(4);
            }
            else
            {
                if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(6), 0) == 1)
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(9, 2500, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(2500))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship6", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-2500, SpendGold.ItemInGame);
                            SetStartSpaceShip(4);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
                else
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(9, 4000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(4000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship6", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-4000, SpendGold.ItemInGame);
                            SetStartSpaceShip(4);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
            }
        }
    }
    /// <summary>
    /// Index 5, startShip 6, key "NumSpaceship7". VIP 9 or more allows free use, the same step as
    /// vip &gt; 8 would give and matching UpdateItem at vip 9. The price is 3000 or 5000, under buy
    /// dialog id 10.
    /// </summary>
    void HandlerClickSpaceship7()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.startShip == 6)
        {
            ItemManager.startShip = 0;
            PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) + 1);
            UpdateItem();
            SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        }
        else
        {
            if (PlayerPrefs.GetInt("NumSpaceship7", 0) > 0 || ItemManager.vip >= 9)
            {
                PlayerPrefs.SetInt("NumSpaceship7", PlayerPrefs.GetInt("NumSpaceship7", 0) - 1);
                SetStartSpaceShip(5);
            }
            else
            {
                if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(7), 0) == 1)
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(10, 3000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(3000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship7", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-3000, SpendGold.ItemInGame);
                            SetStartSpaceShip(5);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    }
                    );
                }
                else
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(10, 5000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(5000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship7", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-5000, SpendGold.ItemInGame);
                            SetStartSpaceShip(5);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    }
                    );
                }
            }
        }
    }
    /// <summary>
    /// Index 6, startShip 7, key "NumSpaceship8". VIP 10 or more allows free use, matching the vip
    /// &gt;= 10 rule for index Length - 3 in UpdateItem. The price is 3500 or 6000, under buy
    /// dialog id 11.
    /// </summary>
    void HandlerClickSpaceship8()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.startShip == 7)
        {
            ItemManager.startShip = 0;
            PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) + 1);
            UpdateItem();
            SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        }
        else
        {
            if (PlayerPrefs.GetInt("NumSpaceship8", 0) > 0 || ItemManager.vip >= 10)
            {
                PlayerPrefs.SetInt("NumSpaceship8", PlayerPrefs.GetInt("NumSpaceship8", 0) - 1);
                SetStartSpaceShip(6);
            }
            else
            {
                if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(8), 0) == 1)
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(11, 3500, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(3500))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship8", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-3500, SpendGold.ItemInGame);
                            SetStartSpaceShip(6);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
                else
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(11, 6000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(6000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship8", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-6000, SpendGold.ItemInGame);
                            SetStartSpaceShip(6);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
            }
        }
    }
    /// <summary>
    /// Index 7, startShip 8, key "NumSpaceship9". VIP 11 or more allows free use. The price is 4000
    /// or 8000, under buy dialog id 12.
    /// </summary>
    void HandlerClickSpaceship9()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.startShip == 8)
        {
            ItemManager.startShip = 0;
            PlayerPrefs.SetInt("NumSpaceship9", PlayerPrefs.GetInt("NumSpaceship9", 0) + 1);
            UpdateItem();
            SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        }
        else
        {
            if (PlayerPrefs.GetInt("NumSpaceship9", 0) > 0 || ItemManager.vip >= 11)
            {
                PlayerPrefs.SetInt("NumSpaceship9", PlayerPrefs.GetInt("NumSpaceship9", 0) - 1);
                SetStartSpaceShip(7);
            }
            else
            {
                if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(9), 0) == 1)
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(12, 4000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(4000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship9", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-4000, SpendGold.ItemInGame);
                            SetStartSpaceShip(7);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () => {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
                else
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(12, 8000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(8000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship9", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-8000, SpendGold.ItemInGame);
                            SetStartSpaceShip(7);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
            }
        }
    }
    /// <summary>
    /// Index 8, the last button, startShip 9, key "NumSpaceship10". VIP 12 or more allows free use.
    /// The price is 5000 or 10000, under buy dialog id 13.
    /// </summary>
    void HandlerClickSpaceship10()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        if (ItemManager.startShip == 9)
        {
            ItemManager.startShip = 0;
            // The refund key number is startShip + 1, here 9 + 1 = 10, the same rule used in Start
            // and SetStartSpaceShip.
            PlayerPrefs.SetInt("NumSpaceship10", PlayerPrefs.GetInt("NumSpaceship10", 0) + 1);
            UpdateItem();
            SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        }
        else
        {
            if (PlayerPrefs.GetInt("NumSpaceship10", 0) > 0 || ItemManager.vip >= 12)
            {
                PlayerPrefs.SetInt("NumSpaceship10", PlayerPrefs.GetInt("NumSpaceship10", 0) - 1);
                SetStartSpaceShip(8);
            }
            else
            {
                if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(10), 0) == 1)
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(13, 5000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(5000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship10", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-5000, SpendGold.ItemInGame);
                            SetStartSpaceShip(8);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
                else
                {
                    SingletonPopup<UIDialogBuyItem>.Instance.Show(13, 10000, () =>
                    {
                        if (Singleton<GoldInapp>.Instance.CheckGold(10000))
                        {
                            Singleton<AnalysticManager>.Instance.CustomItem("Spaceship10", string.Empty);
                            Singleton<GoldInapp>.Instance.UpdateGold(-10000, SpendGold.ItemInGame);
                            SetStartSpaceShip(8);
                        }
                        else
                        {
                            ShowDialog(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
                            {
                                DialogInapp.Instance.Show(0, true);
                            });
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Closes the popup without touching ItemManager.startShip or any count, so a ship picked
    /// earlier stays picked. Only the UICustomItem image is reset to index 0 with false.
    /// </summary>
    void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        SingletonPopup<UICustomItem>.Instance.ChangeImageSpaceship(0, false);
        Hide();
    }

    /// <summary>
    /// Shared confirm helper that forwards the message and actions to DialogConfirm, with an empty
    /// string as the fourth argument. NoAction defaults to null, and the gold checks above never
    /// pass one.
    /// </summary>
    public void ShowDialog(string mes, Action YesAction, Action NoAction = null)
    {
        DialogConfirm.Instance.Show(mes, YesAction, NoAction, string.Empty);
    }
}
