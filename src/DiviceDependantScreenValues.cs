using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Гейм вью модель для определения размера экрана.
/// </summary>
public static class DiviceDependantScreenValues
{
	/// <summary>
	/// Признак инициализации параметров дисплея.
	/// </summary>
	private static bool _inited = false;

    /// <summary>
    /// Список DiviceModel.
    /// </summary>
    private static readonly List<DiviceModel> Models = new List<DiviceModel>()
    {
		new DiviceModel {
			Name = "evenless",
			ScreenWidth = 50,
			ScreenHeight = 0,
			BanW = 320,
			BanH = 50,
			EmhSize = 12,
			DialSz = 24, 
			CellsSz = 33,
			LoadSz = 8,
			StoreDgSz = 33,
			StoreLbSz = 48,
			TmSz = 11,
			LoseSz = 70,
			WinSz = 110,
			Ipad = false,
			IpadAndr = true
		},
		new DiviceModel {
			Name = "evenless1",
			ScreenWidth = 440,
			ScreenHeight = 0,
			BanW = 320,
			BanH = 50,
			EmhSize = 18,
			DialSz = 28, 
			CellsSz = 33,
			LoadSz = 12,
			StoreDgSz = 23,
			StoreLbSz = 32,
			TmSz = 75,
			LoseSz = 12,
			WinSz = 27,
			Ipad = false
		},
		new DiviceModel {
			Name = "small",
			ScreenWidth = 500,
			ScreenHeight = 0,
			BanW = 320,
			BanH = 50,
			EmhSize = 28,
			DialSz = 35, 
			CellsSz = 33,
			LoadSz = 15,
			StoreDgSz = 35,
			StoreLbSz = 48,
			TmSz = 75,
			LoseSz = 17,
			WinSz = 110,
			Ipad = false
		},
		new DiviceModel {
			Name = "small1",
			ScreenWidth = 854,
			ScreenHeight = 0,
			BanW = 320,
			BanH = 50,
			EmhSize = 30,
			DialSz = 40, 
			CellsSz = 33,
			LoadSz = 15,
			StoreDgSz = 35,
			StoreLbSz = 48,
			TmSz = 75,
			LoseSz = 16,
			WinSz = 110,
			Ipad = false
		},
        new DiviceModel {
			Name = "4s",
			ScreenWidth = 960,
			ScreenHeight = 640,
			BanW = 640,
			BanH = 100,
			EmhSize = 35,
			DialSz = 45, 
			CellsSz = 40,
			LoadSz = 25,
			StoreDgSz = 42,
			StoreLbSz = 55,
			TmSz = 30,
			LoseSz = 18,
			WinSz = 120,
			Ipad = false
        },
        new DiviceModel {
			Name = "5",
			ScreenWidth = 1136,
			ScreenHeight = 640,
			BanW = 640,
			BanH = 100,
			EmhSize = 40,
			DialSz = 55, 
			CellsSz = 50,
			LoadSz = 25,
			StoreDgSz = 47,
			StoreLbSz = 65,
			TmSz = 75,
			LoseSz = 23,
			WinSz = 110,
			Ipad = false
        },
        new DiviceModel {
			Name = "5s",
			ScreenWidth = 1136,
			ScreenHeight = 640,
			BanW = 640,
			BanH = 100,
			EmhSize = 40,
			DialSz = 55, 
			CellsSz = 50,
			LoadSz = 25,
			StoreDgSz = 47,
			StoreLbSz = 65,
			TmSz = 75,
			LoseSz = 23,
			WinSz = 110,
			Ipad = false
        },
        new DiviceModel {
			Name = "andbig",
			ScreenWidth = 1920,
			ScreenHeight = 0,
			BanW = 320,
			BanH = 50,
			EmhSize = 55,
			DialSz = 70, 
			CellsSz = 65,
			LoadSz = 35,
			StoreDgSz = 65,
			StoreLbSz = 103,
			TmSz = 50,
			LoseSz = 33,
			WinSz = 100,
			Ipad = false },
        new DiviceModel {
			Name = "6",
			ScreenWidth = 1334,
			ScreenHeight = 750,
			BanW = 640,
			BanH = 100,
			EmhSize = 45,
			DialSz = 55, 
			CellsSz = 55,
			LoadSz = 30,
			StoreDgSz = 45,
			StoreLbSz = 75,
			TmSz = 35,
			LoseSz = 25,
			WinSz = 75,
			Ipad = false },
        new DiviceModel {
			Name = "6Plus",
			ScreenWidth = 2208,
			ScreenHeight = 1242,
			BanW = 960,
			BanH = 150,
			EmhSize = 75,
			DialSz = 80, 
			CellsSz = 85,
			LoadSz = 45,
			StoreDgSz = 80,
			StoreLbSz = 135,
			TmSz = 75,
			LoseSz = 70,
			WinSz = 110,
			Ipad = false },
        new DiviceModel {
			Name = "6S",
			ScreenWidth = 1334,
			ScreenHeight = 750,
			BanW = 640,
			BanH = 100,
			EmhSize = 45,
			DialSz = 55, 
			CellsSz = 55,
			LoadSz = 30,
			StoreDgSz = 45,
			StoreLbSz = 75,
			TmSz = 35,
			LoseSz = 25,
			WinSz = 75,
			Ipad = false },
        new DiviceModel {
			Name = "6sPlus",
			ScreenWidth = 2208,
			ScreenHeight = 1242,
			BanW = 960,
			BanH = 150,
			EmhSize = 75,
			DialSz = 80, 
			CellsSz = 85,
			LoadSz = 45,
			StoreDgSz = 80,
			StoreLbSz = 135,
			TmSz = 75,
			LoseSz = 70,
			WinSz = 110,
			Ipad = false },
        new DiviceModel {
			Name = "andbig1",
			ScreenWidth = 2560,
			ScreenHeight = 0,
			BanW = 320,
			BanH = 50,
			EmhSize = 75,
			DialSz = 90, 
			CellsSz = 85,
			LoadSz = 45,
			StoreDgSz = 80,
			StoreLbSz = 135,
			TmSz = 75,
			LoseSz = 45,
			WinSz = 125,
			Ipad = false },
        new DiviceModel {
			Name = "ipad2",
			ScreenWidth = 1024,
			ScreenHeight = 768,
			BanW = 320,
			BanH = 50,
			EmhSize = 35,
			DialSz = 45, 
			CellsSz = 40,
			LoadSz = 25,
			StoreDgSz = 43,
			StoreLbSz = 58,
			TmSz = 35,
			LoseSz = 20,
			WinSz = 60,
			Ipad = true },
        new DiviceModel {
			Name = "ipadAir",
			ScreenWidth = 2048,
			ScreenHeight = 1536,
			BanW = 640,
			BanH = 100,
			EmhSize = 72,
			DialSz = 100,
            CellsSz = 95,
			LoadSz = 45,
			StoreDgSz = 75,
			StoreLbSz = 120,
			TmSz = 75,
			LoseSz = 70,
			WinSz = 110,
			Ipad = true },
        new DiviceModel {
			Name = "ipadAir2",
			ScreenWidth = 2048,
			ScreenHeight = 1536,
			BanW = 640,
			BanH = 100,
			EmhSize = 72,
			DialSz = 100,
            CellsSz = 95,
			LoadSz = 45,
			StoreDgSz = 75,
			StoreLbSz = 120,
			TmSz = 75,
			LoseSz = 70,
			WinSz = 110,
			Ipad = true },
        new DiviceModel {
			Name = "ipadPro",
			ScreenWidth = 2732,
			ScreenHeight = 2048,
			BanW = 640,
			BanH = 100,
			EmhSize = 100,
			DialSz = 120, 
			CellsSz = 100,
			LoadSz = 55,
			StoreDgSz = 105,
			StoreLbSz = 170,
			TmSz = 100,
			LoseSz = 75,
			WinSz = 145,
			Ipad = true },
        new DiviceModel {
			Name = "ipadRetina",
			ScreenWidth = 2048,
			ScreenHeight = 1536,
			BanW = 640,
			BanH = 100,
			EmhSize = 72,
			DialSz = 100, 
			CellsSz = 95,
			LoadSz = 45,
			StoreDgSz = 75,
			StoreLbSz = 120,
			TmSz = 75,
			LoseSz = 70,
			WinSz = 110,
			Ipad = true },
        new DiviceModel {
			Name = "verybig",
			ScreenWidth = 9999,
			ScreenHeight = 0,
			BanW = 640,
			BanH = 100,
			EmhSize = 72,
			DialSz = 100, 
			CellsSz = 95,
			LoadSz = 45,
			StoreDgSz = 75,
			StoreLbSz = 120,
			TmSz = 75,
			LoseSz = 70,
			WinSz = 110,
			Ipad = true },
    };

    /// <summary>
    /// Размер статического рекламного баннера.
    /// Эти размеры переопределены для Android и для iPad.
    /// </summary>
    private static int _bannerWidth = 0;
    /// <summary>
    /// Ширина баннера
    /// </summary>
    public static int BannerWidth
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _bannerWidth;
        }
    }

    private static int _bannerHeight = 0;
    /// <summary>
    /// Высота баннера
    /// </summary>
    public static int BannerHeight
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _bannerHeight;
        }
    }

    private static bool _isIpad = false;
    /// <summary>
    /// Признак iPad.
    /// </summary>
    public static bool IsIpad
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _isIpad;
        }
    }

    private static bool _isIpadAndr = false;
	/// <summary>
	/// Признак IpadAndr.
	/// </summary>
	public static bool IpadAndr
	{
		get
		{
			if (_inited == false)
			{
				Init();
			}

			return _isIpadAndr;
		}
	}

	/// <summary>
	/// Ширина окона
	/// </summary>
	public static int SprWidth { get; set; }

	/// <summary>
	/// Высота окна
	/// </summary>
	public static int SprHeight { get; set; }

	/// <summary>
	/// X окна
	/// </summary>
	public static float SprX { get; set; }

	/// <summary>
	/// Y окна
	/// </summary>
	public static float SprY { get; set; }

    private static int _easyMediumHardSize = 0;
    /// <summary>
    /// Размер текста уровней сложности
    /// </summary>
    public static int EasyMediumHardSize
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _easyMediumHardSize;
        }
    }

    private static int _dialogsSize = 0;
    /// <summary>
    /// Размер текста диалогов.
    /// </summary>
    public static int DialogsSize
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _dialogsSize;
        }
    }

    private static int _cellsSize = 0;
    /// <summary>
    /// Размер цифры на клетках.
    /// </summary>
    public static int CellsSize
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _cellsSize;
        }
    }

    private static int _loadingSize = 0;
    /// <summary>
    /// Размер текста Loading.
    /// </summary>
    public static int LoadingSize
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _loadingSize;
        }
    }

    private static int _storeDialogSize = 0;
    /// <summary>
    /// Размер текста диалогов магазина.
    /// </summary>
    public static int StoreDialogSize
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _storeDialogSize;
        }
    }

    private static int _storeLabelSize = 0;
    /// <summary>
    /// Размер текста лейболов магазина.
    /// </summary>
    public static int StoreLabelSize
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _storeLabelSize;
        }
    }

    private static int _timerSize = 0;
    /// <summary>
    /// Размер текста Timer.
    /// </summary>
    public static int TimerSize
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _timerSize;
        }
    }

    private static int _looseSize = 0;
    /// <summary>
    /// Размер текста LooseDialog.
    /// </summary>
    public static int LooseSize
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _looseSize;
        }
    }

    private static int _winSize = 0;
    /// <summary>
    /// Размер текста WinDialog.
    /// </summary>
    public static int WinSize
    {
        get
        {
            if (_inited == false)
            {
                Init();
            }

            return _winSize;
        }
    }

    /// <summary>
    /// Инициализация параметров в соответствии с размером ДИСПЛЕЯ.
    /// </summary>
    public static void Init()
    {
        if (_inited)
        {
            return;
        }

        if (GetPlatform() != "ANDROID")
        {
            int screenH = Screen.height;
            int screenW = Screen.width;

            DiviceModel model = Models.Find(x => Mathf.Abs(x.ScreenHeight - screenH) < 5 && Mathf.Abs(x.ScreenWidth - screenW) < 5);

            if (model != null)
            {
                _bannerWidth = model.BanW;
                _bannerHeight = model.BanH;
                _isIpad = model.Ipad;

                _easyMediumHardSize = model.EmhSize;
                _dialogsSize = model.DialSz;
                _cellsSize = model.CellsSz;
                _loadingSize = model.LoadSz;
                _storeDialogSize = model.StoreDgSz;
                _storeLabelSize = model.StoreLbSz;
                _timerSize = model.TmSz;
                _looseSize = model.LoseSz;
                _winSize = model.WinSz;
            }
            else
            {
                if (SystemInfo.deviceModel.Contains("iPad"))
                {
                    _isIpad = true;
                }
                else
                {
                    _isIpad = false;
                }

                _bannerWidth = 640;
                _bannerHeight = 100;
                DiviceModel curModel = FindClosest(Screen.width);
                _easyMediumHardSize = curModel.EmhSize;
                _dialogsSize = curModel.DialSz;
                _cellsSize = curModel.CellsSz;
                _loadingSize = curModel.LoadSz;
                _storeDialogSize = curModel.StoreDgSz;
                _storeLabelSize = curModel.StoreLbSz;
                _timerSize = curModel.TmSz;
                _looseSize = curModel.LoseSz;
                _winSize = curModel.WinSz;
            }
        }
        else
        {
            _isIpad = false;

            // Размер баннера берётся из сохранённых настроек, если он был задан ранее.
            string cnst = ObscuredPrefs.GetString("AndroidBannerSize");
            bool isNotSet = true;

            if (string.IsNullOrEmpty(cnst) == false)
            {
                try
                {
                    string[] arr = cnst.Split(':');

                    if ((int.TryParse(arr[1], out _bannerWidth) == true) && (int.TryParse(arr[2], out _bannerHeight) == true))
                    {
                        SettedBannerForAndroid = true;
                        isNotSet = false;
                    }
                }
                catch { }
            }

            if (isNotSet == true)
            {
                // Ширину устройства отстраиваем по высоте - она короче и на ландшафте и на портрете
                float scale = (float)Screen.height / 320;
                _bannerWidth = Screen.height;
                _bannerHeight = (int)(50 * scale);
            }

            // Размер этот инициализируем от ширины экрана поскольку в реальности остальное соотносится по ширине
            DiviceModel model = FindClosest(Screen.width);
            _isIpadAndr =  model.IpadAndr;
			_easyMediumHardSize =  model.EmhSize;
            _dialogsSize = model.DialSz;
            _cellsSize = model.CellsSz;
            _loadingSize = model.LoadSz;
            _storeDialogSize = model.StoreDgSz;
            _storeLabelSize = model.StoreLbSz;
            _timerSize = model.TmSz;
            _looseSize = model.LoseSz;
            _winSize = model.WinSz;
        }

        _inited = true;
    }

    private static DiviceModel FindClosest(int width)
    {
        var found = Models.Where(x => x.ScreenWidth <= width).Select(x => x.ScreenWidth).Distinct().OrderByDescending(x => x).FirstOrDefault();
        
        if (found == 0)
        {
            found = Models.Select(x => x.ScreenWidth).Distinct().OrderBy(x => x).First();
        }

        DiviceModel model = Models.First(x => x.ScreenWidth == found);

        Debug.Log("FindClosest(" + width + ")=" + model.Name);

        return model;
    }

    /// <summary>
    /// Выбиваем размер баннера для андроида.
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public static void SetBannerForAndroid(int width, int height)
    {
        _bannerWidth = width;
        _bannerHeight = height;

        string dim = "bannerSize:" + _bannerWidth + ":" + _bannerHeight;
        ObscuredPrefs.SetString("AndroidBannerSize", dim);
        SettedBannerForAndroid = true;
    }

	/// <summary>
	/// Инициализация параметров окна.
	/// </summary>
	public static void InitSprite( int menuSprWidth, 
		int menuSprHeight, 
		float menuSprX, 
		float menuSprY)
	{
		SprWidth = menuSprWidth;
		SprHeight = menuSprHeight;
		SprX = menuSprX;
		SprY = menuSprY;

		SpriteIsInited = true;
	}

    /// <summary>
    /// Признак того, что параметры окна инициализированы.
    /// </summary>
    public static bool SpriteIsInited = false;

    /// <summary>
    /// Флаг. Признак того, что баннер был установлен для андроида.
    /// </summary>
    public static bool SettedBannerForAndroid = false;

    /// <summary>
    /// Получить платформу
    /// </summary>
    /// <returns>Платформа</returns>
    private static string GetPlatform()
    {
		string platform = string.Empty;

		#if UNITY_ANDROID
			platform = "ANDROID";
		#endif
		
		return platform;
    }

    /// <summary>
    /// Параметры известного устройства: размеры экрана, баннера и текста.
    /// </summary>
    public class DiviceModel
    {
        public DiviceModel()
        {
            IpadAndr = false;
        }

        public string Name { get; set; }
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }
        public int BanW { get; set; }
        public int BanH { get; set; }
        public int EmhSize { get; set; }
        public int DialSz { get; set; }
        public int CellsSz { get; set; }
        public int LoadSz { get; set; }
        public int StoreDgSz { get; set; }
        public int StoreLbSz { get; set; }
        public int TmSz { get; set; }
        public int LoseSz { get; set; }
        public int WinSz { get; set; }

        public bool Ipad { get; set; }

        public bool IpadAndr { get; set; }
    }
}
