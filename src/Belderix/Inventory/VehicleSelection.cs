/*
 * Drives the vehicle showroom screen. Awake registers the static Instance, wires the buy and
 * watch-video buttons and builds one list item per configured vehicle, refilling the shared
 * gameData.vehicleList with their details and selecting the first. Selecting a vehicle slides the
 * previous one out and the new one in, then fills the title, description, spec bars and purchase
 * buttons; the store and rewarded-video callbacks update the selected detail and redraw. While the
 * screen is enabled the character group sits at backPos, and LateUpdate eases the camera toward a
 * follow transform whenever one is set.
 */
using Belderix.Enum;
using Belderix.Store;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    public class VehicleSelection : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; Vehicle and vItem reach this screen through it, so it must exist before a
        /// vehicle finishes a move or a list item is shown.
        /// </summary>
        public static VehicleSelection Instance;


        [SerializeField, Header("---------------Detail----------")] private Text vTitle;
        [SerializeField] private Text vDescription;
        [SerializeField] private List<ProgressUI> vSpecs;

        [SerializeField, Header("---------------BUY----------")]
        private Button vBuyButton;

        [SerializeField] private Text vPrice;

        [SerializeField, Header("---------------Watch Video----------")]
        private Button vWatchVideoButton;

        [SerializeField] private Text vWatchVidoeCount;

        [SerializeField, Header("---------------List Of Vehicle----------")]
        private List<Vehicle> vehicles;

        [SerializeField, Header("---------------Create----------")]
        private vItem vItemPrefab;

        [SerializeField] private CanvasRenderer vItemsGroup;
        [SerializeField] private List<vItem> vItemsList;


        [SerializeField, Header("---------------Particle----------")] private GameObject startParticle;


        [SerializeField, Header("---------------Character----------")] private GameObject characterGroupObject;
        [SerializeField] private Vector3 backPos;



        [SerializeField, Header("---------------Camera----------")] private GameObject vCamera;
        [SerializeField] float vCameraSpeed = 2f;
        Transform vFollowTransform;




        Vehicle.Detail vDetail;
        Vehicle vSelected;


        private void Awake()
        {
            Instance = this;

            vBuyButton.onClick.RemoveAllListeners();
            vBuyButton.onClick.AddListener(() =>
            {
                OnBuyButtonClick();
            });

            vWatchVideoButton.onClick.RemoveAllListeners();
            vWatchVideoButton.onClick.AddListener(() =>
            {
                OnWatchVideoButtonClick();
            });

            Create();
        }
        private void OnEnable()
        {
            // OnDisable undoes this offset by returning the group to the local origin.
            characterGroupObject.transform.localPosition = backPos;
        }
        private void OnDisable()
        {
            characterGroupObject.transform.localPosition = Vector3.zero;
        }
        private void LateUpdate()
        {
            if (vCamera)
            {
                if (vFollowTransform != null)
                {
                    float distance = Vector3.Distance(vCamera.transform.position, vFollowTransform.position);
                    // The step is divided by the current distance, so the camera moves about
                    // vCameraSpeed units per second however far away it is; the rotation uses the
                    // same factor.
                    vCamera.transform.position = Vector3.Lerp(vCamera.transform.position, vFollowTransform.position, Time.deltaTime * vCameraSpeed / distance);
                    vCamera.transform.rotation = Quaternion.Slerp(vCamera.transform.rotation, vFollowTransform.rotation, Time.deltaTime * vCameraSpeed / distance);
                }
            }
        }
        void Create()
        {
            vItemsList = new List<vItem>();

            // Clearing first makes repeated calls replace the shared list instead of appending
            // duplicates; the list keeps the order of the vehicles list.
            Generic.Instance.gameData.vehicleList.Clear();

            vItem listItem;
            foreach (Vehicle item in vehicles)
            {
                listItem = Instantiate(vItemPrefab, vItemsGroup.transform);
                listItem.transform.localScale = Vector3.one;
                listItem.SetVehicle(item);
                vItemsList.Add(listItem);
                Generic.Instance.gameData.vehicleList.Add(item.vDetail);
            }

            if (vItemsList.Count > 0)
            {
                // Showing the first item runs SetDetail, which slides that vehicle in and fills
                // the detail panel.
                vItemsList[0].Show();
            }
        }

        public void SelectedItem(vItem _item)
        {
            foreach (vItem item in vItemsList)
            {
                if (item == _item)
                {
                    item.Selector(true);
                }
                else
                {
                    item.Selector(false);
                }
            }
        }
        public void SetDetail(Vehicle _v)
        {
            // Vehicles are compared by detail name, so selecting the current one again does
            // nothing, and two vehicles that share a name count as the same.
            if (vSelected != null && vSelected.vDetail.name == _v.vDetail.name)
            {
                return;
            }
            if (vSelected != null)
            {
                vSelected.Hide();
            }

            vSelected = _v;
            vSelected.Show();
            vDetail = vSelected.vDetail;
            SetData();
        }

        void SetData()
        {
            if (vDetail == null)
            {
                return;
            }

            vTitle.text = vDetail.name;
            vDescription.text = vDetail.description;
            // Only the first min(vSpecs.Count, specs.Count) bars are updated, and extra bars keep
            // what they showed before. Each bar fills minValue / maxValue, e.g. 30 of 120 fills a
            // quarter.
            for (int i = 0; i < vSpecs.Count; i++)
            {
                if (i < vDetail.specs.Count)
                {
                    vSpecs[i].Show(vDetail.specs[i].minValue, vDetail.specs[i].maxValue, vDetail.specs[i].title);
                }
            }

            // The nested conditional shows the button only when the vehicle offers videos and is
            // not yet purchased.
            vWatchVideoButton.gameObject.SetActive(vDetail.hasWatchVdieo ? vDetail.Purchased ? false : true : false);
            vWatchVidoeCount.text = vDetail.watchVideo + " more";

            vBuyButton.gameObject.SetActive(vDetail.Purchased ? false : true);
            vPrice.text = "$ " + vDetail.price;
        }
        public void ShowParticle()
        {
            startParticle.SetActive(true);
            // Called by Vehicle when a move finishes; the effect turns off two seconds later.
            Invoke("HideParticle", 2f);
        }
        void HideParticle()
        {
            startParticle.SetActive(false);
        }

        #region Buy
        void OnBuyButtonClick()
        {
            // The handler is added on each click and removes itself when the store answers, so
            // each purchase result is handled once.
            AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct(vDetail.sku);

            AdsManager.Instance.SetEventWithParam("Vehicle Selection", "Buy Button Click", (int)vDetail.type);
        }

        void AdsManager_Instance_OnItemPurchased(bool _result, string _productID)
        {
            AdsManager.Instance.OnItemPurchased -= AdsManager_Instance_OnItemPurchased;
            if (_result)
            {
                // Setting Purchased writes it to PlayerPrefs and refreshes the linked list item;
                // SetData then hides the buy and watch buttons.
                vDetail.Purchased = true;
                SetData();
                AdsManager.Instance.SetEventWithParam("Vehicle Selection", "Purchased " + vDetail.name, (int)vDetail.type);
            }
        }
        #endregion

        #region WatchVideo
        void OnWatchVideoButtonClick()
        {
            AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.ShowRewardedVideo(RewardType.InventoryItem, 1);

            AdsManager.Instance.SetEventWithParam("Vehicle Selection", "Watch Video Click", (int)vDetail.type);
        }

        void AdsManager_Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;

            // Only a successful reward of the InventoryItem type counts; any other result only
            // drops the subscription.
            if (_result == RewardVideoResults.Success && _rewardType == RewardType.InventoryItem)
            {
                // The setter subtracts, so this uses up one video; reaching zero marks the vehicle
                // purchased.
                vDetail.watchVideo = 1;
                SetData();
                AdsManager.Instance.SetEventWithParam("Vehicle Selection", "Watch Video " + vDetail.name, vDetail.watchVideo);
            }
        }
        #endregion

        #region Back Next
        public void OnBackButtonClick()
        {
            MainMenuController.Instance.OnBackToMainMenu();
        }


        public void OnNextButtonClick()
        {
            MainMenuController.Instance.OnInventoryButtonClick(false);
        }

        #endregion
    }


}
