using UnityEngine;
using TnkAd;

public class jTnkHandler : TnkAd.EventHandler {
 
	#region 포인트 관련 메시지 핸들링 응답 함수
	// point 는 유저에게 지유가 예정인 포인트, 포인트 관련 작업을 하지 않은 경우 가장 마지막에 repost 결과와 더해진 금액 전송
	public override void onReturnQueryPoint(int point)
	{
		// Credits the queried points as gold. It then spends the same amount through purchaseItem
		// on the TNK side, so these points are not credited again.
		jUserData.instance.addGold(point);
		jUIManager.instance.refreshGold();
		jNativeManager.instance.useTNKPoint(point);
		Debug.Log("##### onReturnQueryPoint "+point);
	}

	// curPoint 는 구매처리 후 포인트 지급이 예정인 포인트, seqId는 구매 로그 seq id
	public override void onReturnPurchaseItem(long curPoint, long seqId)
	{
		Debug.Log("##### onReturnPurchaseItem point = "+ curPoint);
		Debug.Log("##### onReturnPurchaseItem seqId = "+ seqId);
	}
	#endregion 포인트 관련 메시지 핸들링 응답 함수

	#region 앱포스팅 노출 관련 메시지 핸들링
	// state : -3(관리자 계정 오류), -2(미설치), -1(디비정보 없음), 0(노출대기), 1(노출중)
	public override void onReturnQueryPublishState(int state)
	{
		Debug.Log("##### onReturnQueryPublishState "+state);
	}
	#endregion 앱포스팅 노출 관련 메시지 핸들링

	#region 팝업 이벤트 관련 메시지 핸들링 응답 함수
	// 자신이 popup(광고 리스트)을 호출한 view가 닫혔을 경우 호출, popup 매체는 닫혀도 메시지가 전달되지 않음
	// 모든 형태(버튼, 이벤트)의 view에서 액션 종료시 이 메소드 호출
	// type 는 0~2, 0(팝업 액션 없이 종료), 1(팝업 오픈됨), 2(팝업에서 종료 선택)
	public override void onClose(int type)
	{
		Debug.Log("##### TnkAd.Listener onClose "+type);

		// Type 2 means the user chose to quit from the popup, so the app exits without querying
		// points.
		if(type==2) {
			Application.Quit();
			return;
		}

		// Every other close triggers a point query, so rewards earned inside the popup reach the
		// user's gold.
		jNativeManager.instance.queryTNKPoint();
	}

	public override void onFailure(int errCode)
	{
		Debug.Log("##### TnkAd.Listener onFailure "+errCode);
	}

	public override void onLoad()
	{
		Debug.Log("##### TnkAd.Listener onLoad ");
	}

	public override void onShow()
	{
		Debug.Log("##### TnkAd.Listener onShow ");
	}
	#endregion 팝업 이벤트 관련 메시지 핸들링 응답 함수
}
