/*
 * Runs a linear tutorial. StartTutorial hides the objects in initialList, shows tutorialGroup and
 * sets the step counter to -1, so the first NextStep call lands on step 0. Each step turns on its
 * Object and its hint and stores its StepType in currentType. CompleteStep moves on only when the
 * reported type matches currentType. Passing the last step, or skipping, hides the group, turns
 * initialList back on, marks GameController's tutorial as completed and reports a Tutorial
 * achievement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Belderix {
    public class GameTutorial : MonoBehaviour {

		[Serializable]
		public class Step {
			[SerializeField]
			private string name;
			public GameObject Object;
			public GameObject hintObject;
            public StepType type;
        }

		public enum StepType { None, Controls, Zoom, Aim, Fire,Next };

		[SerializeField]
		private int stepCount;
		
		[SerializeField]
		private List<Step> steps;

		[SerializeField]
		private List<GameObject> initialList;
        [SerializeField]
		private GameObject tutorialGroup;

		[SerializeField]
		private Button skipButton;

		[SerializeField]
		private StepType currentType;

		[SerializeField]
		private int maxSteps = 1;

		private void Awake() {
			GameController.Instance.gameTutorial = this;
		}

		public void StartTutorial() {
            if (skipButton!=null) {
				skipButton.onClick.AddListener(() => { SkipTutorial(); });
			}

			foreach (GameObject obj in initialList) {
				if (obj) {
					obj.SetActive(false);
				}
			}

			stepCount = -1;
			// The step count always comes from the steps list, so the serialized maxSteps value is
			// replaced here. With an empty list, the first NextStep finishes the tutorial at once.
			maxSteps = steps.Count;
			print("Steps :" + stepCount + "/  max :" + maxSteps);
			tutorialGroup.SetActive(true);
			NextStep();
		}
		public void CompleteStep(StepType type) {
            // Events for other steps are ignored; for example, a Zoom report during an Aim step
            // does nothing.
            if (currentType==type) {
				NextStep();
			}
		}

		private void NextStep() {
			stepCount++;
			if (stepCount>=maxSteps) {
				tutorialGroup.SetActive(false);
				GameController.Instance.IsTutorialCompleted = true;
				foreach (GameObject obj in initialList) {
					if (obj) {
						obj.SetActive(true);
					}
				}
				
                if (Achievements.AchievementsManager.Instance) {
					Achievements.AchievementsManager.Instance.UpdateAchievements(Achievements.Type.Tutorial,1);
				}
				print("Tutorial Completed");
			} else {
				// Hides the previous step's hint, so at stepCount 2 it hides steps[1]. On step 0
				// it hides that step's own hint, which the next lines show again.
				steps[stepCount <= 0 ? 0 : stepCount - 1].hintObject.SetActive(false);
				steps[stepCount].Object.SetActive(true);
				steps[stepCount].hintObject.SetActive(true);
				currentType = steps[stepCount].type;
			}
		}

        void SkipTutorial() {
			// On a Next step, skipping hands off to the mission handler instead of ending the
			// tutorial. The analytics event below fires in both branches.
			if (currentType == StepType.Next) {
				GameController.Instance.missionHandler.ReachedOnPoint();
			} else {
				tutorialGroup.SetActive(false);
				GameController.Instance.IsTutorialCompleted = true;
				foreach (GameObject obj in initialList) {
					if (obj) {
						obj.SetActive(true);
					}
				}
				if (Achievements.AchievementsManager.Instance) Achievements.AchievementsManager.Instance.UpdateAchievements(Achievements.Type.Tutorial, 1);
			}
			
			AdsManager.Instance.CustomEvent(1, "TutorialSkip");
		}


        #region tutorial events
        public void Shoot() {
			// Hides the current hint without advancing; the step still needs a matching
			// CompleteStep.
			steps[stepCount].hintObject.SetActive(false);
			GameController.Instance.inputControl.Zoom();
		}
		public void Zoom() {
			CompleteStep(StepType.Zoom);
		}
		#endregion
	}
}
