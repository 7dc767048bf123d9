/*
 * A world-space marker that drops onto the ground below it when enabled. Each physics step it
 * turns to face the player and shows its distance in metres. When IsDeActive is set and the player
 * comes closer than deActiveDistance, it tells the mission handler the point was reached and
 * disables itself. The player is taken from GameController's input control object in Start.
 */
using UnityEngine;

namespace Belderix
{
    public class Indicator : MonoBehaviour
    {
        Transform player;
        Transform myTransfrom;
        [SerializeField]
        UnityEngine.TextMesh distanceText;
        [SerializeField, Range(1, 10)]
        private float deActiveDistance = 1;
        [SerializeField]
        private bool IsDeActive = false;
        [SerializeField]
        private LayerMask hitLayer = 0;

        float distance;
        Ray ray;
        RaycastHit hit;
        Quaternion rotation;
        Vector3 startAngle;

        private void Start()
        {
            myTransfrom = this.transform;
            player = GameController.Instance.inputControl.transform;
        }
        private void OnEnable()
        {
            // Casts straight down along the marker's local up axis for up to 100 units, moving
            // only the height to the hit point. With a hitLayer of 0, no layer matches and the
            // position stays as it is.
            ray = new Ray(this.transform.position, -this.transform.up);
            if (Physics.Raycast(ray, out hit, 100, hitLayer))
            {
                this.transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            }
        }
        private void FixedUpdate()
        {
            // On the first activation, OnEnable and physics steps may run before Start assigns the
            // player, so this check skips those frames.
            if (this.player != null)
            {
                this.distance = Vector3.Distance(myTransfrom.position, this.player.position);
                // LookRotation aims the marker's forward axis from itself toward the player.
                this.rotation = Quaternion.LookRotation((player.transform.position - myTransfrom.position).normalized);
                this.transform.rotation = rotation;
                // The distance is rounded to a whole number of at least two digits, so 7.4 shows
                // "07 m" and 123.6 shows "124 m".
                distanceText.text = this.distance.ToString("00") + " m";
                if (IsDeActive && distance < deActiveDistance)
                {
                    GameController.Instance.missionHandler.ReachedOnPoint();
                    // Disabling the object stops FixedUpdate, so ReachedOnPoint fires once per
                    // activation.
                    this.gameObject.SetActive(false);
                }
            }
        }
    }
}
