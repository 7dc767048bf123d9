/*
 * After a delay, sets flags on the input control's cover script: Cover for SlideCover, and
 * CloseCall plus Cover for CloseCover. It then deactivates its own GameObject. Apply is an
 * iterator, so a caller has to run it with StartCoroutine.
 */
using System.Collections;
using UnityEngine;

namespace Belderix.Missions {
	public class TriggerAction : MonoBehaviour {
		public enum Type {SlideCover,CloseCover };
		[SerializeField]
		private Type action;

		public IEnumerator Apply(float delay) {
            yield return new WaitForSeconds(delay);
				switch (action) {
				case Type.SlideCover:
					GameController.Instance.inputControl.Cover_Script.Cover = true;
					break;
				case Type.CloseCover:
					GameController.Instance.inputControl.Cover_Script.CloseCall = true;
					GameController.Instance.inputControl.Cover_Script.Cover = true;
					break;
				}
			gameObject.SetActive(false);
			StopAllCoroutines();
		}
	}
}
