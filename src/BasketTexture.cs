/*
 * Each frame, when GameController's SceneIndex differs from the stored one, sets the main texture
 * to that scene's array entry.
 */
using UnityEngine;

public class BasketTexture : MonoBehaviour
{
	public Texture2D[] 		m_arrSceneTex;
	
	private int 			m_nCurSceneIdx;
	void Start ()
	{
		m_nCurSceneIdx = 0;
	}
	
	void Update ()
	{
		if( m_nCurSceneIdx != GameController.SharedInstance.SceneIndex )
		{
			m_nCurSceneIdx = GameController.SharedInstance.SceneIndex;
			renderer.material.mainTexture = m_arrSceneTex[m_nCurSceneIdx];
		}
	}
}
