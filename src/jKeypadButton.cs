/*
 * One keypad key: it shows a letter and switches between a free look and a pressed, shrunken gray
 * look while its letter sits in an answer slot.
 */
using UnityEngine;

public class jKeypadButton : MonoBehaviour
{
	//===================================================================================
	//변수들 정의
	//===================================================================================
	public bool isUsing;
	/// <summary>
	/// The 1-based answer slot holding this key's letter; 0 while the key is free.
	/// </summary>
	public int usingIndex;
	/// <summary>
	/// Set to position + 1 by jGameManager.initGame; answer slots store it to find this key again.
	/// </summary>
	public int buttonIndex;

	public string buttonChar;


    public UIButton button_Keypad;
    public UISprite sprite_Keypad;
    public UILabel label_Keypad;

	//===================================================================================
	//각종 함수들 정의
	//===================================================================================
	#region 각종 함수들 정의
	public void setCharacter(string char_)
	{
		this.buttonChar = char_;
		this.label_Keypad.text = char_;
	}

	public void setPressed(int index)
	{
		this.isUsing = true;
		this.usingIndex = index;
        // A pressed key shrinks to 90% and turns gray; setRestore brings back full size and white.
        this.gameObject.transform.localScale = new Vector3(0.9f, 0.9f);
        this.button_Keypad.defaultColor = Color.gray;
        this.button_Keypad.hover = Color.gray;
        this.sprite_Keypad.color = Color.gray;
	}

	public void setRestore()
	{
		this.isUsing = false;
		this.usingIndex = 0;
        this.gameObject.transform.localScale = Vector3.one;
        this.button_Keypad.defaultColor = Color.white;
        this.button_Keypad.hover = Color.white;
        this.sprite_Keypad.color = Color.white;
    }
	#endregion
}
