/*
 * Forwards a UI sort key unchanged to the shared LevelRecordManager instance; Start and Update do
 * nothing.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class ParentsAndCarersManager : MonoBehaviour  
{     
    void Start()     
    {
	     
    }     
      
    void Update()     
    {     
    }      

    public void Sort(string sortOn)
    {
	    LevelRecordManager.m_Instance.Sort(sortOn);
    }     
}
