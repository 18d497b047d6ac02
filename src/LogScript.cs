using UnityEngine;
using TMPro;
/// <summary>
/// The label methods have empty bodies, so the logging calls from NetworkManager change nothing
/// here.
/// </summary>
public class LogScript : MonoBehaviour
{
	public TextMeshProUGUI updateLbl;
	public TextMeshProUGUI tempLbl;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void ToogleOnLbl(){
	}
	public void ToggleOffLbl(){
	}
	public void TempLblString(string str){
	}
	public void UpdateLblString(string str){
	}
}
