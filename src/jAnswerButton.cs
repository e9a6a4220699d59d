/*
 * One answer slot: it holds one letter placed from the keypad and remembers which key supplied it,
 * so clicking the slot can hand that letter back.
 */
using UnityEngine;

public class jAnswerButton : MonoBehaviour
{
	//===================================================================================
	//변수들 정의
	//===================================================================================
	public bool isUsing;
	/// <summary>
	/// The 1-based buttonIndex of the keypad key whose letter fills this slot; 0 while the slot is
	/// empty.
	/// </summary>
	public int usingIndex;
	public string buttonChar = string.Empty;
	public UIButton button_Answer;
	public UILabel label_Answer;

	//===================================================================================
	//각종 함수들 정의
	//===================================================================================
	#region 각종 함수들 정의
	public void setCharacter(string char_, int index)
	{
		this.isUsing = true;
		this.usingIndex = index;
		this.buttonChar = char_;
		this.label_Answer.text = char_;
	}

	public void removeCharacter()
	{
		this.isUsing = false;
		this.usingIndex = 0;
		this.buttonChar = string.Empty;
		this.label_Answer.text = string.Empty;
	}
	#endregion
}
