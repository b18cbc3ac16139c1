using UnityEngine;

public class SkyboxChooser : MonoBehaviour
{
		public Material[] skyboxList;
		public bool chooseOnAwake;
	
		// Use this for initialization
		void Awake()
		{
				if (chooseOnAwake && Manager<GlobalData>.Instance.GameType != GameType.Campaign) {
						// The index is stored globally so other scenes can call SetSkybox and
						// reuse the same backdrop; campaign battles keep whatever index is
						// already stored.
						Manager<GlobalData>.Instance.SkyboxIndex = Random.Range (0, skyboxList.Length);
				}
				SetSkybox ();
		}

		public void SetSkybox()
		{
				int index = Manager<GlobalData>.Instance.SkyboxIndex;
				Debug.Log ("Set skybox to " + index);
				// An index at or past the array length throws; a null entry or a missing Skybox
				// component leaves the material unchanged.
				Material skybox = skyboxList [index];
				Skybox skyboxComponent = gameObject.GetComponent<Skybox> ();
				if (skybox != null && skyboxComponent != null) {
						skyboxComponent.material = skybox;
				}
		}
}
