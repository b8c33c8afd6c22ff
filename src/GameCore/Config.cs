using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

#pragma warning disable CS1591
#pragma warning disable CS0162
#pragma warning disable CS0219

namespace GameCore {

	public class Config
	{
		public const int mBaseHeight = 640;
		public const int mBaseWidth = 960;

		private const int HIGHT = 1920;
		private const int MIDDLE = 1280;
		private const int LOW = 960;
		
		static Dictionary<string, int> nameIndexMap;
		static TimerCallback timerCallback;
		

		#region 代码中无需关注部分
		static Vector2 mViewSize = Vector2.zero;
		public static Vector2 ViewSize
		{
			get
			{
				if (mViewSize == Vector2.zero) SetViewSize ();
				return mViewSize;
			}
		}
		public static void SetViewSize()
		{
			UIRoot tmpObj = UnityEngine.Object.FindObjectOfType<UIRoot>();
			if (tmpObj != null) {
				mWorldToUiOffset = (float)(tmpObj.activeHeight) / UnityEngine.Screen.height;
			mViewSize.y = Mathf.CeilToInt (Screen.height * mWorldToUiOffset);
			mViewSize.x = Mathf.CeilToInt (Screen.width * mWorldToUiOffset);
		}
		}
		#region 资料线
		public static int ResVersion = 2;
		
		public static EnvType Env {
			get {
				string env = GameManifestFinal.Get ("env", string.Empty);
				if (env == "production") {
					return EnvType.Production;
				} else if (env == "sandbox") {
					return EnvType.Sandbox;
				} else {
					throw new Exception ("unkown env value: " + env);
				}
			}
		}
		
		public static bool SplitPackage {
			get {
				return GameManifestFinal.Get ("split", "false") == "true";
			}
		}
		
		public static bool ForceCheckPackageList {
			get {
				return UnityEngine.PlayerPrefs.GetInt ("ForceCheckPackageList", 0) == 1;
			}
			set {
				UnityEngine.PlayerPrefs.SetInt ("ForceCheckPackageList", value ? 1 : 0);
			}
		}
		
		public static int curGameVersion = 0;
		public static int curDataVersion = 0;
		public static int size = 0;
		public static int curCheckListVersion = 0;
		public static int curHotFixVersion = 0;
		public static int curPackListVersion = 0;

		static string catchFilePath = string.Empty;
		#endregion

		private static int count = 0;
		public static float QualityWaitTime = 0.2f;
		static bool initQuality = false;

		#region 打包config区域
		public static bool PreLoad = false;

		public static string _serverBranch = string.Empty;
		public static string affcode = null;
		//资料线
		public static string StreamPath {
			get {
				return "jar:file://" + Application.dataPath + "!/assets/";
			}
		}

		public static bool showGameSpalsh {
			get {
				if(CurLocal == Local.Local_CN)
					return false;
				else if(CurLocal == Local.Local_TW)
					return true;
				else if(CurLocal == Local.Local_EN)
					return true;
				else
				{
					return bool.Parse(GameManifestFinal.Get ("game-splash", "true"));
				}
			}
		}
		
		public static string ModeParam {
			get {
				return UnityEngine.PlayerPrefs.GetString ("ModeParam", string.Empty);
			}
			set {
				UnityEngine.PlayerPrefs.SetString ("ModeParam", value);
			}
		}
		
		public static bool ModeTest {
			get {
				return UnityEngine.PlayerPrefs.GetInt ("ModeTest", 0) == 1;
			}
			set {
				UnityEngine.PlayerPrefs.SetInt ("ModeTest", value ? 1 : 0);
			}
		}
		
		public static bool ModeDebug {
			get {
				return UnityEngine.PlayerPrefs.GetInt ("ModeDebug", 0) == 1;
			}
			set {
				UnityEngine.PlayerPrefs.SetInt ("ModeDebug", value ? 1 : 0);
			}
		}
		#endregion
		#endregion
		public static void InitLoginURL() {
			switch (CurLocal) {
				case Local.Local_TW:
				if (Env == EnvType.Production) {
					NetworkFrame.NetworkInitializer.LoginURL = "login-tw.example";
				} else if (Env == EnvType.Sandbox) {
						var _url = "203.0.113.10:80";  //沙箱机制API ip
				        var _parms = _url.Split(':');
				        var _host = _parms[0];
				        AddressFamily ipType = AddressFamily.InterNetwork;
						NetworkFrame.NetworkInitializer.LoginURL = Single<IPV6Proxy>.Instance.GetIPType(_parms[0], int.Parse(_parms[1]), out _host, out ipType);
				    }
				break;
				case Local.Local_EN:
				if (Env == EnvType.Production) {
					NetworkFrame.NetworkInitializer.LoginURL = "login-en.example";
				} else if (Env == EnvType.Sandbox) {
				var _url = "203.0.113.10:80";  //沙箱机制API ip
				var _parms = _url.Split(':');
				var _host = _parms[0];
				AddressFamily ipType = AddressFamily.InterNetwork;
				NetworkFrame.NetworkInitializer.LoginURL = Single<IPV6Proxy>.Instance.GetIPType(_parms[0], int.Parse(_parms[1]), out _host, out ipType);
				};
				break;
				case Local.Local_EU:
				if (Env == EnvType.Production) {
					NetworkFrame.NetworkInitializer.LoginURL = "login-eu.example";
				} else if (Env == EnvType.Sandbox) {
				var _url = "203.0.113.10:80";  //沙箱机制API ip
				var _parms = _url.Split(':');
				var _host = _parms[0];
				AddressFamily ipType = AddressFamily.InterNetwork;
				NetworkFrame.NetworkInitializer.LoginURL = Single<IPV6Proxy>.Instance.GetIPType(_parms[0], int.Parse(_parms[1]), out _host, out ipType);
				};
				break;
			}
			SwitchResBaseUrl();
		}

		public static void SwitchResBaseUrl(int trycount = 0) {
			if (CurLocal == Local.Local_CN) {
				if (Env == EnvType.Production) {
					StreamLoad.DownLoadUrl.ResBaseURL = "res-cn.example";
				} else if (Env == EnvType.Sandbox) {
						var _url = "203.0.113.20:80";  //真实ip
				        var _parms = _url.Split(':');
				        var _host = _parms[0];
				        AddressFamily ipType = AddressFamily.InterNetwork;
						StreamLoad.DownLoadUrl.ResBaseURL = Single<IPV6Proxy>.Instance.GetIPType(_parms[0], int.Parse(_parms[1]), out _host, out ipType);
				    }
			} else if (CurLocal == Local.Local_TW) {
				if (Env == EnvType.Production) {
					StreamLoad.DownLoadUrl.ResBaseURL = "res-tw.example";
				} else if (Env == EnvType.Sandbox) {
						var _url = "203.0.113.20:80";  //真实ip
				        var _parms = _url.Split(':');
				        var _host = _parms[0];
				        AddressFamily ipType = AddressFamily.InterNetwork;
						StreamLoad.DownLoadUrl.ResBaseURL = Single<IPV6Proxy>.Instance.GetIPType(_parms[0], int.Parse(_parms[1]), out _host, out ipType);
				    }
			} else if (CurLocal == Local.Local_EN) {
				if (Env == EnvType.Production) {
					StreamLoad.DownLoadUrl.ResBaseURL = "res-en.example";
				} else if (Env == EnvType.Sandbox) {
						var _url = "203.0.113.20:80";  //真实ip
				        var _parms = _url.Split(':');
				        var _host = _parms[0];
				        AddressFamily ipType = AddressFamily.InterNetwork;
						StreamLoad.DownLoadUrl.ResBaseURL = Single<IPV6Proxy>.Instance.GetIPType(_parms[0], int.Parse(_parms[1]), out _host, out ipType);
				    }
			}else if (CurLocal == Local.Local_EU) {
				if (Env == EnvType.Production) {
					StreamLoad.DownLoadUrl.ResBaseURL = "res-eu.example";
				} else if (Env == EnvType.Sandbox) {
						var _url = "203.0.113.20:80";  //真实ip
				        var _parms = _url.Split(':');
				        var _host = _parms[0];
				        AddressFamily ipType = AddressFamily.InterNetwork;
						StreamLoad.DownLoadUrl.ResBaseURL = Single<IPV6Proxy>.Instance.GetIPType(_parms[0], int.Parse(_parms[1]), out _host, out ipType);
				    }
			}
		}

		public static void SwitchGZName(int trycount) {
			if (Single<GameInfo>.Instance.versionInfo != null && Single<GameInfo>.Instance.versionInfo.usephp == 1) {
				if (Env == EnvType.Production) {
					if (trycount % 2 == 0) {
						StreamLoad.DownLoadUnitReq.GZNAME = ".gz";
					} else {
						StreamLoad.DownLoadUnitReq.GZNAME = ".php";
					}
				} else {}
			} else if (Single<GameInfo>.Instance.versionInfo != null && Single<GameInfo>.Instance.versionInfo.usephp == 2) {
				StreamLoad.DownLoadUnitReq.GZNAME = ".php";
			}
		}
		
		#region Env
		public static string GetLocalName (Local local) {
			switch (local) {
				case Local.Local_CN:
				return "cn";
				case Local.Local_TW:
				return "tw";
				case Local.Local_EN:
				return "en";
				case Local.Local_JP:
				return "jp";
				case Local.Local_US:
				return "us";
				case Local.Local_EU:
				return "eu";
				default:
				break;
			}
			return "cn";
		}
		
		public static string curLocalName {
			get {
				if (Application.isPlaying) {
					return GameManifestFinal.Get ("region", string.Empty);
				} else {
					GameManifestEditor.TryLoad();
					return GameManifestEditor.GetRegion(string.Empty);
				}
			}
		}

		public static Local CurLocal {
			get {
				return GetLocalByName (curLocalName);
			}
		}

		public static Local GetLocalByName (string name) {
			switch (name) {
				case "cn":
				return Local.Local_CN;
				case "tw":
				return Local.Local_TW;
				case "en":
				return Local.Local_EN;
				case "jp":
				return Local.Local_JP;
				case "us":
				return Local.Local_US;
				case "eu":
				return Local.Local_EU;
				default:
				break;
			}
			return Local.Local_CN;
		}
		#endregion

		public static string CurPlatformName {
			get {
				return "android";
			}
		}

		public static int CurPlatform {
			get {
				if (Application.platform == RuntimePlatform.IPhonePlayer)
					return 1;
				if (Application.platform == RuntimePlatform.Android)
					return 2;
				return 0;
			}
		}

		public static int VersionCode {
			get {
				return int.Parse (GameManifestFinal.Get ("version", "0"));
			}
		}

		public static string VersionName {
			get {
				return VersionCode / 100 + "." + VersionCode % 100 / 10 + "." + VersionCode % 10;
			}
		}
		
		public static string FullVersionName {
			get {
				return VersionName + "." + curDataVersion;
			}
		}
		
		public static string FilePath {
			get {
				if (string.IsNullOrEmpty (catchFilePath)) {
					catchFilePath = Application.persistentDataPath + "/client/";
				}
				return catchFilePath;
			}
		}

		#region valve
		public static void InitFrameRate(int val = 0)
		{
			if(val == 0)
			{
				if(LOWFPS) {
					Application.targetFrameRate = 30;
				} else {
					Application.targetFrameRate = 60;
				}
			}
			else
				Application.targetFrameRate = val;
		}
		
		public static void CommonSet() {
			Time.timeScale = 1;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			InitLoginURL();
			InitFrameRate();
		}

		public static void ClearLocalDataAndPrefs()
		{
			UnityEngine.PlayerPrefs.DeleteAll();
			HosDiskSaver.GetSingle().Save(true);
			Caching.CleanCache();
			ClearLocalData();
		}
		public static void ClearLocalData()
		{
			string path = FilePath;
			if( System.IO.Directory.Exists(path))
				System.IO.Directory.Delete(path,true);
		}

		public static void ClearOldLocalDataWithCheck()
		{
			if(!HasStaticData) {
				ClearOldLocalData();
			}
		}

		public static bool HasStaticData
		{
			get
			{
				string searchPattern = "StaticData_" + curLocalName + "_" + curDataVersion + ".byte";
				return System.IO.File.Exists( FilePath + searchPattern );
			}
		}
		public static void ClearOldLocalData()
		{
			// 删除本地资源未删除干净
			Caching.CleanCache();
			if( !System.IO.Directory.Exists(FilePath) )
				return;

			string[] fileNames = System.IO.Directory.GetFiles(FilePath);
			foreach( var fileName in fileNames ) {
				if(fileName.EndsWith(".byte") && System.IO.File.Exists(fileName))
					System.IO.File.Delete(fileName);
			}
		}

		public static string HTTP {
			get {
#if UNITY_IPHONE
				#if UNITY_EDITOR
				return "http://";
				#else
				return "https://";
				#endif
#else
				return "http://";
#endif
			}
		}
		#endregion

		#region quality				
		private static void ScreenSet(int _width) {
			if (_width != Screen.width) {
				Single<UIHandler>.Instance.ShowControl("QualityControl", 1060);
			}
			float fWidth = _width;
			float proportion = fWidth / Screen.width;
			float fHeight = Screen.height * proportion;
				Screen.SetResolution((int) fWidth, (int) fHeight, true);
				SetViewSize ();
			Single<TimerMgr>.Instance.GlobalWait (QualityWaitTime, () => {
				Single<UIHandler>.Instance.HideControl("QualityControl");
			});
		}

		private static bool NeedReset(QUALITY q)
		{
			if(!initQuality)
			{
				initQuality = true;
				return true;
			}
			int quality = QualitySettings.GetQualityLevel();
			switch(q)
			{
			case QUALITY.LOW:
				return quality != 1;
			case QUALITY.MIDDLE:
				return quality != 2;
			case QUALITY.HIGH:
				return quality != 3;
			}
			return false;
		}

		public static void InitQuality(QUALITY q)
		{
			if(NeedReset(q)) {
				SettingState = SettingState;//do set
			}
		}

		public static void SetShaderLOD(QUALITY q) {
			switch (q) {
				case QUALITY.LOW:
				case QUALITY.MIDDLE:
				default:
				Shader.globalMaximumLOD = 600;
				break;
				case QUALITY.HIGH:
				Shader.globalMaximumLOD = 1000;
				break;
			}
		}
		
		public static bool SoundOpen {
			get {
				return UnityEngine.PlayerPrefs.GetInt ("SoundOpen", 1) == 1;
			}
			set {
				SoundMgr.GetSingle().switch_se(value);
				UnityEngine.PlayerPrefs.SetInt ("SoundOpen", value ? 1 : 0);
			}
		}
		
		public static bool MusicOpen {
			get {
				return UnityEngine.PlayerPrefs.GetInt ("MusicOpen", 1) == 1;
			}
			set {
				SoundMgr.GetSingle().switch_bgm(value);
				UnityEngine.PlayerPrefs.SetInt ("MusicOpen", value ? 1 : 0);
			}
		}
		
		static bool showPass = false;
		public static bool ShowPassword {
			get {
				return showPass;
			}
			set {
				showPass = value;
			}
		}

		public static bool ShowHat {
			get {
				return UnityEngine.PlayerPrefs.GetInt("ShowHat", 1) == 1;
			}
			set {
				UnityEngine.PlayerPrefs.SetInt("ShowHat", value ? 1 : 0);
			}
		}

		public static bool HideNotice {
			get {
				return UnityEngine.PlayerPrefs.GetInt("HideNotice", 0) == Single<ServerTime>.Instance.GetDayIndex(ServerTime.Now, false);
			}
			set {
				UnityEngine.PlayerPrefs.SetInt("HideNotice", value ? Single<ServerTime>.Instance.GetDayIndex(ServerTime.Now, false) : 0);
			}
		}
		public static bool ShowWings {
			get {
				return UnityEngine.PlayerPrefs.GetInt("ShowWings", 1) == 1;
			}
			set {
				UnityEngine.PlayerPrefs.SetInt("ShowWings", value ? 1 : 0);
			}
		}

		public static bool PublicRoom {
			get {
				if (!UnityEngine.PlayerPrefs.HasKey("PublicRoom"))
				{
					return StaticDatar.GetSingle().m_base_dic.GetElement("PublicRoom").val.Equals("1");
				}
				return UnityEngine.PlayerPrefs.GetInt("PublicRoom", 0) == 1;
			}
			set {
				UnityEngine.PlayerPrefs.SetInt("PublicRoom", value ? 1 : 0);
			}
		}
		
		static int m_mem_lv = 0;

		public static bool useLocalData {
			get {
				return false;
			}
			set {
				UnityEngine.PlayerPrefs.SetInt ("UseLocalData", value ? 1 : 0);
			}
		}

		public static bool openGuide {
			get {
				return true;
			}
			set {
				UnityEngine.PlayerPrefs.SetInt ("openGuide", value ? 1 : 0);
			}
		}
		
		public static bool LOWFPS {
			get {
				return UnityEngine.PlayerPrefs.GetInt ("LOWFPS", 0) == 1;
			}
			set {
				UnityEngine.PlayerPrefs.SetInt ("LOWFPS", value ? 1 : 0);
				InitFrameRate();
			}
		}

		public static int MemLv {
			get {
				if (m_mem_lv == 0)
				{
					m_mem_lv = SystemInfo.systemMemorySize / 800;

					int lifeTimes = Mathf.Clamp(m_mem_lv, 2, 3);
					
					ResourceLoad.ResLifeManager.LIFE_TIMES = UIHandler.LIFE_TIMES = lifeTimes;
				}
				return m_mem_lv;
			}
		}
		
		public static bool LowMem {
			get {
				return MemLv <= 1;
			}
		}
		
		public static SETSTATE SettingState {
			get {
				return (SETSTATE)UnityEngine.PlayerPrefs.GetInt("SettingState",(int)Quality);
			}
			set {
#if UNITY_EDITOR
				return;
#endif
				UnityEngine.PlayerPrefs.SetInt ("SettingState", (int)value);
				switch (value) {
				case SETSTATE.LOW:
					Quality = QUALITY.LOW;
					LOWFPS = true;
					Hdr = false;
					break;
				case SETSTATE.MIDDLE:
					Quality = QUALITY.MIDDLE;
					LOWFPS = true;
					Hdr = false;
					break;
				case SETSTATE.HIGH:
					Quality = QUALITY.HIGH;
					LOWFPS = false;
					Hdr = true;
					break;
				case SETSTATE.CUSTIOM:
					Quality = Quality;
					LOWFPS = LOWFPS;
					Hdr = Hdr;
					break;
				}
			}
		}
		
		public static QUALITY GetQualityByDevice()
		{
			QUALITY quality = QUALITY.MIDDLE;
			if(SystemInfo.systemMemorySize <= Single<GameInfo>.Instance.versionInfo.AndroidLowMem)
				quality = QUALITY.LOW;
			else
				quality = QUALITY.MIDDLE;
			return quality;
		}
		public static QUALITY Quality {
			get {
				if (!UnityEngine.PlayerPrefs.HasKey ("GameQuality")) {
					QUALITY q = GetQualityByDevice();
					UnityEngine.PlayerPrefs.SetInt ("GameQuality", (int)q);
					return q;
				}
				return (QUALITY)UnityEngine.PlayerPrefs.GetInt ("GameQuality", 1);
			}
			set {
#if UNITY_EDITOR
				return;
#endif
	
				UnityEngine.PlayerPrefs.SetInt ("GameQuality", (int)value);
				if (mRawW3 == -1) {
					mRawW3 = Mathf.Min (Screen.width, HIGHT);
					mRawW2 = Mathf.Min (Screen.width, MIDDLE);
					mRawW1 = Mathf.Min (Screen.width, LOW);
				}
				
				switch (value) {
				case QUALITY.LOW:
					if (Screen.width != mRawW1) {
						ScreenSet (mRawW1);
					}
					QualitySettings.SetQualityLevel (1);
					break;
				case QUALITY.MIDDLE:
					if (Screen.width != mRawW2) {
						ScreenSet (mRawW2);
					}
					QualitySettings.SetQualityLevel (2);
					break;
				case QUALITY.HIGH:
					if (Screen.width != mRawW3) {
						ScreenSet (mRawW3);
					}
					QualitySettings.SetQualityLevel (3);
					break;
				default:
					break;
				}
				SetShaderLOD (value);
			}
		}
		
		static int mRawW3 = -1;
		static int mRawW2 = -1;
		static int mRawW1 = -1;


		public static void HdrCheck()
		{
			if(Hdr)
			{
				if(Single<FightState>.Instance.InFight || Single<UIHandler>.Instance.CurrentPageName == "MainPage")
				{
					var fastBloom = MainCamera.GetSingle().mCamera.gameObject.GetComponent<FastBloom>();
					if(fastBloom != null)
					{
						fastBloom.enabled = true;
					}
				}
				else
				{
					var fastBloom = MainCamera.GetSingle().mCamera.gameObject.GetComponent<FastBloom>();
					if(fastBloom != null)
					{
						fastBloom.enabled = false;
					}
				}
			}
		}
		
		public static bool Hdr {
			get {
				return UnityEngine.PlayerPrefs.GetInt("Hdr", 0) == 1;
			}
			set {
				PlayerPrefs.SetInt("Hdr", value?1:0);
				{
					if(value) {
						var fastBloom = MainCamera.GetSingle().mCamera.gameObject.GetComponent<FastBloom>();
						if(fastBloom != null)
						{
							fastBloom.enabled = true;
						}
					} else {
						var fastBloom = MainCamera.GetSingle().mCamera.gameObject.GetComponent<FastBloom>();
						if(fastBloom != null)
						{
							fastBloom.enabled = false;
						}
					}
				}
			}
		}
		#endregion


		#region 发布包区域

		//使用本地数据  用来初版bundle
		public static bool UserLocalAssetBundle {
			get {
#if UNITY_EDITOR
				if (0 == PlayerPrefs.GetInt ("UseLocalBundleData"))
					return false;
				return true;
#else
				return false;
#endif
			}
		}

		//使用本地热更  用来测试资源下载问题
		public static bool UseLocalHotfix {
			get {
#if UNITY_EDITOR
				if (0 == PlayerPrefs.GetInt ("UseLocalHotfix"))
					return false;
				return true;
#else
				return false;
#endif
			}
		}
		#endregion


		public static void ResetServerBranch() {
			_serverBranch = string.Empty;
		}

		public static string AffcodeKey {
			get {
				string pfcode = affcode;
				if (Env == EnvType.Sandbox) {
					pfcode += "_dev";
				}
				return pfcode;
			}
		}

		public static string ServerBranch {
			get {
				if (string.IsNullOrEmpty (_serverBranch)) {
					string pfcode = AffcodeKey;
					if (Single<GameInfo>.Instance.versionInfo != null
						&& Single<GameInfo>.Instance.versionInfo.pfcode != null
						&& Single<GameInfo>.Instance.versionInfo.pfcode.ContainsKey (pfcode)) {
						_serverBranch = Single<GameInfo>.Instance.versionInfo.pfcode [pfcode].branch;
						Debug.Log ("[Config] affcode:" + pfcode + ", server branch: " + _serverBranch);
					}
				}
				return _serverBranch;
			}
		}

		public static bool isBaseOnHeight {
			get {
				//Screen.height * 视口宽/视口高 <= Screen.width 正常有黑边
				//Screen.height * 视口宽/视口高 >  Screen.width 正常无黑边（目前游戏坐标系是960/640）
				if (Screen.height * mBaseWidth <= Screen.width * mBaseHeight ) {
					return true;
				}
				return false;
			}
		}

		public static bool isWideScreen
		{
			get
			{
				if(Screen.width *9 >16*Screen.height )
				{
					return true;
				}
				return false;
			}
		}

		public static float WorldToUiOffset {
			get {
				if (mWorldToUiOffset == -1) {
					SetViewSize ();
				}
				return mWorldToUiOffset;
			}
		}

		static float mWorldToUiOffset = -1;
	}

}

public class DyMarketViewGroup : Node
{
	public List<Node> nodes;

	public override void SetInfo(object obj)
	{
		var items = obj as List<NetworkFrame.DynItem>;
		
		if(items == null)
			return ;

		int index = 0;
		for(; index < items.Count && index < nodes.Count; ++index)
		{
			nodes[index].SetInfo(items[index]);
			nodes[index].Go.SetActive(true);
		}
		
		for(; index < nodes.Count; ++index)
		{
			nodes[index].Go.SetActive(false);
		}
	}

}

public class ExternalNode : Node
{
	public ExternalNode() {
	}
}
