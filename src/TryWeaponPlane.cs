using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Offers a weapon as a trial reward. SetTryWeaponIndex shows the weapon's name and either its icon
/// or a watch-ad button. A successful rewarded video records the weapon as the trial weapon, flags
/// a reward on UIFinish and reveals the icon. For a grenade it also adds five grenades.
/// _isTryWeapon blocks repeat claims until the next SetTryWeaponIndex.
/// </summary>
public class TryWeaponPlane : MonoBehaviour
{
    public Image _weaponIcon;
    public Text _weaponName;
    public Text _congratulations;
    public Text _grenadeNumTxt;
    public Button _watchAdsBtn;

    WeaponItem _weaponItem;
    bool _isTryWeapon;
    float _middleAmount = 5;      // 内圆的百分比
    float _totalWaitTime = 5;

    void Awake()
    {
        EventTriggerListener.OnClickAddListener(_watchAdsBtn, OnClickWatchAds);
    }
    public void SetTryWeaponIndex(WeaponItem weapon,bool isNoUseWeapon=false)
    {
        _grenadeNumTxt.gameObject.SetActive(false);
        _isTryWeapon = false;
        _weaponItem = weapon;
        // Wraps the whole icon texture in a sprite pivoted at its bottom-left corner.
        _weaponIcon.sprite = Sprite.Create(_weaponItem.type.Icon, new Rect(0, 0, _weaponItem.type.Icon.width, _weaponItem.type.Icon.height), Vector2.zero);
        _weaponName.text = _weaponItem.type.DisplayName;
        // Passing true shows the icon directly with no ad button.
        _weaponIcon.gameObject.SetActive(isNoUseWeapon);
        _watchAdsBtn.gameObject.SetActive(!isNoUseWeapon);
    }

    void OnClickWatchAds()
    {
        if (_isTryWeapon)
        {
            return;
        }
        AdIronSourcesManager.instance.ShowRewardVideoArgument((success) => {
            if (success)
            {
                UIFinish.instance.isHasReward = true;
                ArchiveData.GetInstance().SetPlayerTryWeaponName(_weaponItem.type.DisplayName);
                _isTryWeapon = true;
                _watchAdsBtn.gameObject.SetActive(false);
                _weaponIcon.gameObject.SetActive(true);
                _grenadeNumTxt.gameObject.SetActive(_weaponItem.type.DisplayName == "Grenade");
                if (_weaponItem.name == "Grenade")
                {
                    int currentGrenadeNum = ArchiveData.GetInstance().GetGrenadeNum();
                    currentGrenadeNum += 5;
                    ArchiveData.GetInstance().SetGrenadeNum(currentGrenadeNum);
                }
                // Starts the text at triple size and eases it down to normal over 0.7 s.
                _congratulations.transform.localScale = Vector3.one * 3;
                _congratulations.transform.DOScale(1, 0.7f).SetEase(Ease.InOutBack);
            }
        }, "videoweapon");
    }

    void Update()
    {

    }
}
