using System.Collections;
using Belderix.Achievements;
using UnityEngine;

namespace Belderix.Bomb
{
    /// <summary>
    /// What happened to a bomb: armed, blown up or defused.
    /// </summary>
    public enum State
    {
        Planted,
        Blast,
        Defuse
    }

    /// <summary>
    /// Plants the player's bomb at a planting point or defuses an enemy bomb while the plant button
    /// is held, and hands each bomb's outcome to the mission.
    /// </summary>
    public class BombPlantingController : MonoBehaviour
    {
        public static BombPlantingController Instance;

        [SerializeField] private BombPlantingUI plantingUI;
        [SerializeField] private PlantedBombBehaviour plantedBombPrefab;
        // The keypad the player types on; its animation events press the digits.
        [SerializeField] private AnimationEventsReceiver keypad;
        [SerializeField] private float plantingTime = 5f;
        [SerializeField] private float blastTime = 10f;

        private BombPlantingPoint bombPoint;
        private PlantedBombBehaviour enemyBomb;
        private float progress;

        private void Awake()
        {
            Instance = this;
            plantingUI.ShowUI(false);
            keypad.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the plant button while the player stands at the point.
        /// </summary>
        public void ShowBomb(BombPlantingPoint point, bool isShow)
        {
            bombPoint = isShow ? point : null;
            enemyBomb = null;
            ShowUI(isShow);
        }

        /// <summary>
        /// Shows the same button for defusing while the player stands at an enemy bomb.
        /// </summary>
        public void ShowDefueBomb(PlantedBombBehaviour bomb, bool isShow)
        {
            enemyBomb = isShow ? bomb : null;
            bombPoint = null;
            ShowUI(isShow);
        }

        private void ShowUI(bool isShow)
        {
            StartBombPlanting(false);
            plantingUI.ShowUI(isShow);
        }

        /// <summary>
        /// True while the button is held: the progress fills over plantingTime. Letting go stops it
        /// and the next hold starts from zero.
        /// </summary>
        public void StartBombPlanting(bool isPlanting)
        {
            StopCoroutine("Planting");
            keypad.gameObject.SetActive(false);
            plantingUI.ShowProgress(0, plantingTime);
            if (isPlanting)
            {
                StartCoroutine("Planting");
            }
        }

        IEnumerator Planting()
        {
            progress = 0;
            keypad.gameObject.SetActive(true);
            while (progress < plantingTime)
            {
                progress += Time.deltaTime;
                plantingUI.ShowProgress(Mathf.Min(progress, plantingTime), plantingTime);
                yield return null;
            }
            plantingUI.ShowUI(false);
            if (bombPoint)
            {
                PlantedBombBehaviour bomb = Instantiate(plantedBombPrefab, bombPoint.transform.position, Quaternion.identity);
                bomb.gameObject.SetActive(true);
                // The player's bomb counts down on its own world text, not on the HUD timer.
                bomb.SetDetail(keypad.GetBombPlantedString(), blastTime, bombPoint.transform.position, false);
                // Planted: the point and its off-screen marker go away.
                bombPoint.gameObject.SetActive(false);
                bombPoint = null;
                OnBombAction(State.Planted, true);
            }
            else
            {
                enemyBomb.DefuseBomb();
                enemyBomb = null;
            }
            keypad.gameObject.SetActive(false);
        }

        /// <summary>
        /// The player's planted bomb moves the wave on (Next) and a defused one as well (Stop). An
        /// enemy bomb arming itself changes nothing here; one that blasts fails the mission, while
        /// the player's own bomb blasting is what it was planted for.
        /// </summary>
        public void OnBombAction(State state, bool isPlayer)
        {
            switch (state)
            {
                case State.Planted:
                    if (isPlayer)
                    {
                        if (AchievementsManager.Instance)
                        {
                            AchievementsManager.Instance.UpdateAchievements(Type.BombPlanted, 1);
                        }
                        GameController.Instance.gameplayUI.StopTimer(GamePlayUI.TimerState.Next);
                    }
                    break;
                case State.Defuse:
                    if (AchievementsManager.Instance)
                    {
                        AchievementsManager.Instance.UpdateAchievements(Type.BombDefused, 1);
                    }
                    GameController.Instance.gameplayUI.StopTimer();
                    break;
                case State.Blast:
                    if (!isPlayer)
                    {
                        AdsManager.Instance.SetLevelFailedProblem(Generic.Instance.gameData.SelectedMission.No, "Enemy Bomb Blast");
                        GameController.Instance.OnMissionFailed();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
