using System;
using System.Collections;
using SlimFrameWork;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// 게임 크로스 프로모션 관련 효과 처리.
/// </summary>
public class MoreGamePromotion : MonoBehaviour {
	private const string VELROVO_CROSS_PROMOTION_IOS_URL = "os=ios&id={0}&country={1}&screen=col";
	private const string VELROVO_CROSS_PROMOTION_AOS_URL = "os=aos&id={0}&country={1}&screen=col";

	[FormerlySerializedAs("Loading")]
	public GameObject m_loading; //로딩 UI

	[FormerlySerializedAs("MoreGamePanel")]
	public GameObject m_moreGamePanel; //더보기 UI

	[FormerlySerializedAs("GamePromotionPanel")]
	public GameObject m_gamePromotionPanel; //Android에서 사용할 프로모션 UI

	[FormerlySerializedAs("MoreGameClass")]
	public MoreGamePanel m_moreGameClass; //더보기 UI 에 사용한 MoreGamePanel.cs 객체 

	public Image promotionImage; //이미지를 셋팅할 이미지 객체

	public Button closeButton; //창을 닫는 버튼
	public Button downLoadBtn; //이동하는 버튼
	public Button imageButton; //이미지를 클릭했을 때 역시 이동하는 버튼

	private static string ids;

	private static string _ids {
		get { return ids; }
		set { ids = value; }
	}

	private static string url;

	private static string _url {
		get { return url; }
		set { url = value; }
	}

	private static bool isFirst = true;

	/// <summary>
	///개시 시 더보기 화면 출력할지 검사. 
	/// 주소 검사 후 더보기 화면 띄우기
	/// </summary>
	private void Start() {
		var isCanCrossPromotion = true;
		//보유하고 있는 카운트가 1번이라도 호출 한 상태면 미리 뛰우니까. 
		try {
			var startCount = PlayerPrefs.GetInt("StartCount", 0);
			if (startCount > 0) {
				GameManager.isMoreGameNow = true; //더보기 상태로 변환

				isCanCrossPromotion = true;
			} else
				isCanCrossPromotion = false;

			// Always writes 1, never an increment, so any run after the first sees startCount > 0
			// and gets the panel.
			PlayerPrefs.SetInt("StartCount",
				1); //여기서 카운트를 증가 시킨 다음에 그다음에 보여져도 카운트가 1이되니까 아예 다른 객체에서 수행하도록 한다.
		} catch (Exception e) {
			throw e;
		}

		// isFirst is static, so the panel runs at most once per app process; later instances
		// destroy themselves at once.
		if (!isFirst || Application.internetReachability == NetworkReachability.NotReachable || !isCanCrossPromotion) {
			//이미 나갔거나 인터넷이 연결안되어있는 상태
			DestroySelf();
			return;
		}

		isFirst = false;
		// Moves this object last among its siblings so the panel draws above the other UI under
		// the same parent.
		transform.SetAsLastSibling();

		GetUrlInfo();
	}

	/// <summary>
	/// 프로모션 체크 URL이용. 
	/// 현재 OS 및 package ID 넣어서 URL 체크
	/// </summary>
	 void GetUrlInfo() {
		// The local _url hides the static property. The os parameter is fixed to aos whatever the
		// platform is.
		var _url = string.Format("http://crosspromo.example/Notify/ExtNotify.aspx?" + VELROVO_CROSS_PROMOTION_AOS_URL, Application.identifier,
			DeviceLocale.GetCountry());

		StartCoroutine(SendGet(_url, callBacks));
	}

	/// <summary>
	/// http method send get 
	/// param - url주소, callback : 콜백 함수
	/// </summary>
	private IEnumerator SendGet(string _url, Action<string> callback) {
		m_loading.SetActive(true);
		var verWWW = UnityWebRequest.Get(_url);
		verWWW.url = _url;
		// The timeout is in seconds. If the request takes longer than 3 seconds it fails, and the
		// error branch destroys the panel.
		verWWW.timeout = 3;
		yield return verWWW.Send();
		m_loading.SetActive(false);
		if (verWWW.isError) {
			DestroySelf();
		} else {
			Debug.Log(verWWW.downloadHandler.text);
			callback(verWWW.downloadHandler.text);
		}
		verWWW.Dispose();
	}

	/// <summary>
	/// 가져온 프로모션 정보 처리 부분
	/// </summary>
	/// <param name="str">온 Json string</param>
	private void callBacks(string str) {
		// Unity's overloaded null check is true once the object has been destroyed, for example by
		// the back key during loading.
		if (gameObject == null)
			return;
		try {
			//Json 파싱부분
			var promotionInfo = JsonUtility.FromJson<jsoninfo>(str);
			var noticnt = promotionInfo.notilistcnt;

			Debug.LogError(string.Format("promotion res={0},notilistcnt={1}", str, noticnt));

			m_moreGamePanel.SetActive(true);
			// The panel's close action has to run DestroySelf so that the time scale and the
			// isMoreGameNow flag are reset.
			m_moreGameClass.eventClose = () => { DestroySelf(); };
		} catch (Exception e) {
			DestroySelf();
			throw new Exception("promotion info :", e);
		}
	}

	//그냥 GameObject 자기 자신 Destroy
	void DestroySelf() {
		// Restores normal time in case anything paused the game while the panel was open.
		Time.timeScale = 1f;
		GameManager.isMoreGameNow = false;
		// The 0.25-second delay gives closing effects time to play before the object is removed.
		Destroy(gameObject, 0.25f);
	}

	/// <summary>
	/// Texture를 url 이미지 주소로 읽어오는 부분.
	/// </summary>
	/// <param name="picURL">이미지 주소</param>
	private IEnumerator GETTexture(string picURL) {
		m_loading.SetActive(true);
		var wwwTexture = new WWW(picURL);
		yield return wwwTexture;
		m_loading.SetActive(false);
		if (wwwTexture.error != null) {
			//에러났을 때
			Debug.LogError("error :" + wwwTexture.error);
			DestroySelf();
		} else {
			if (m_gamePromotionPanel.Equals(null)) yield break;
			//설치 버튼 들 활성화
			m_gamePromotionPanel.SetActive(true);

			//백버튼, 종료 버튼에 Destroy 이벤트 추가
			closeButton.onClick.AddListener(() => DestroySelf());

			//설치버튼 이벤트 추가
			downLoadBtn.onClick.AddListener(() => OpenStore());
			imageButton.onClick.AddListener(() => OpenStore());

			Debug.LogError("success :" + picURL);
			try {
				//성공했을 때 전환
				var promotionTex = wwwTexture.texture;
				// The rect is a fixed 480x800. Sprite.Create throws if the texture is smaller than
				// that, and the catch below handles that case.
				var sprite = Sprite.Create(promotionTex, new Rect(0, 0, 480, 800), Vector2.zero);
				promotionImage.sprite = sprite;
			} catch (Exception) {
				DestroySelf();

				throw;
			}
		}
	}

	/// <summary>
	/// 스토어로 이동. 
	/// </summary>
	private static void OpenStore() {
		// _ids is null unless something else sets it. Nothing shown here assigns it.
		AndroidLocalNotification.Instance.OpenPlayStore(_ids);
	}

	//종료 버튼.
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			DestroySelf();
		}
	}
}
