/*
 * Serializable company data: description lines, a tinted logo, approve and disprove messages, and
 * an approval flag.
 */
using UnityEngine;

[System.Serializable]public class TextCompany {

	public string name;
	public string[] description;
	
	public Texture2D logo;
	public Color logoColor;
	
	public string approveMessage;
	public string disproveMessage;
	
	public bool isApproved;

}
