/*
 * A stage-select button whose lock overlay is shown while the stage is unavailable.
 */
using UnityEngine;

public class jStageButton : MonoBehaviour
{
	//===================================================================================
	//변수들 정의
	//===================================================================================
    public int buttonIndex;
    public UILabel label_Number;
    public UIButton button_Stage;
    public GameObject object_Lock;

	//===================================================================================
	//각종 함수들 정의
	//===================================================================================
	#region 각종 함수들 정의
    public void setButton(bool isActive)
    {
        // setButton(true) hides the lock and setButton(false) shows it; buttonIndex and the label
        // are not changed here.
        this.object_Lock.SetActive(!isActive);
    }
	#endregion
}
