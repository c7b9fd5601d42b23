/// <summary>
/// Declares enumerations and delegate types: menu, tool, theme, shop, language and button selectors
/// at global scope, a request state under HTTP, and zip and zlib options, flags and callbacks under
/// Ionic.Zip and Ionic.Zlib. There is no logic here. Any enum without explicit values numbers its
/// members from zero in declaration order, so a member's position is its integer value.
/// </summary>
public enum SelectorButtonMode{
	SelectMaterial,
	SelectShopCategory,
	SelectShopItem,
	CollectionItem,
	SelectMaterialCategory,
	SelectGlinka,
	SelectPotterCategory
}

/// <summary>
/// None is 0, so default(ToolMode) and an unassigned field of this type both read as None.
/// </summary>
public enum ToolMode{
	None,
	Gniecenie,
	Wyciaganie,
	Malowanie,
	Wypalanie,
	Reset,
	Demo,
	UnDemo
}

public enum Themes
{
	Gniecenie,
	Wypalanie,
	Malowanie,
	Kolekcja,
	Aukcja,
	Photo,
	NIC
}

public enum ShopCategory{
	None,
	Glinki,
	Farby,
	WzorkiBasic,
	WzorkiAfrican,
	WzorkiAztec,	
	WzorkiCeltic,
	WzorkiChinese,
	WzorkiEgyptian,
	WzorkiGreek,
	WzorkiIndian,
	WzorkiJapanese,
	WzorkiMedival,
	WzorkiMoorish,
	WzorkiKids,
	WzorkiNativeAmerican,
	WzorkiNeanderthal,
	Ornaments,
	All,
	Dummy,
	/// <summary>
	/// These members come after All rather than beside the other Wzorki entries. Inserting a member
	/// earlier would shift every later value; WzorkiPolish here is 20.
	/// </summary>
	WzorkiPolish,
	WzorkiIslamic,
	WzorkiHindi,
	WzorkiBasicII,
	WzorkiGradient,
	WzorkiModern
}

public enum LanguageID
{
	English,
	French,
	German,
	Italian,
	Spanish,
	Japanese,
	SimplifiedChinese,
	Korean,
	Dutch,
	Polish,
	Arabic,
	/// <summary>
	/// LanguageIDs is 11, the number of languages listed before it, and Unknown is 12.
	/// </summary>
	LanguageIDs,
	Unknown
};

public enum RegionID
{
	Japan,
	USA,
	Europe,
	China,
	Korea,
	Taiwan
};

public enum eEventType
{
	Show,
	Hide,
	ShowRuler,
	Move,
	UnlockButtons
};

public enum eButtonID
{
	ExitWelcome,
	ShowHelp,
	Print,
	Smaller,
	Bigger,
	ForcePrint,
	ExitHelp,
	ExitWelcomePRINT,
	ShowHelpPRINT,
	PrintPRINT,
	SculpteoPrintPRINT,
	IMaterializePrintPRINT,
	Size0PRINT,
	Size1PRINT,
	Size2PRINT
};

public enum eMenuPages
{
	MainMenuPage,
	ModelingPage,
	PaintingPage,
	CollectionPage,
	ShopPage,
	ItemsSelector,
	AboutPage, 
	BurnPage,
	SellPage,
	EmailBox,
	PhotoPage,
	ComunitySendPage,
	GalleryControlPage,
	GalleryPhotoFramePage,
	PremimContetPage
};


public enum eLepyHorizontal
{
	NieLep,
	Lewo,
	Prawo
};

public enum eLepyVertical
{
	NieLep,
	Gora,
	Dol
};

	namespace HTTP{ public enum RequestState{ Waiting, Reading, Done } }
	public enum MalowanieMode { None, Farby, Wzorki, Uszy, Material };
	public enum MenuState	{ None, MainMenu, Modeling, Collection, Shop, ItemsSelector, ResetYESNO, BurnYESNO, Painting, About, Burn, SellYESNO, Auction, ReadyYESNO, OrderPreview, EmailBox, PhotoPage, PotteryPageSend, GalleryControl, GalleryPhotoFrame, PremiumContent, News };
	/// <summary>
	/// Declared internal, so it is visible only inside this assembly.
	/// </summary>
	internal enum StoreState { inactive, enter, active, exit };
	public enum TwistState{ waitingForTwist, waitingForStop }
	public enum StoreItemState { active, dying, fadeout }
	// these are part of Ionic.Zip so lets copy them here
	namespace Ionic.Zip{public delegate System.IO.Stream OpenDelegate(string entryName);
	public delegate void CloseDelegate(string entryName, System.IO.Stream stream);
	public delegate Ionic.Zlib.CompressionLevel SetCompressionCallback(string localFileName,string fileNameInArchive);
	public enum ExtractExistingFileAction { Throw, OverwriteSilently, DoNotOverwrite, InvokeExtractProgressEvent }
	internal enum AddOrUpdateAction { AddOnly, AddOrUpdate }
	/// <summary>
	/// Each member is one bit, so values combine with bitwise OR; for example, DOS | Unix is 0x5,
	/// and None (0) means no bit is set.
	/// </summary>
	[System.Flags] public enum ZipEntryTimestamp{ None= 0, DOS = 0x1, Windows= 0x2, Unix= 0x4, InfoZip1= 0x8 }
	/// <summary>
	/// Never is also set to 0, so Default and Never share the value 0 and compare equal.
	/// AsNecessary follows as 1 and Always as 2.
	/// </summary>
	public enum ZipOption { Default, Never = 0, AsNecessary, Always }
	public enum Zip64Option { Default= 0, Never = 0, AsNecessary, Always }
	public enum ZipErrorAction { Throw, Skip, Retry, InvokeErrorEvent }
	public enum ZipEntrySource { None, FileSystem, Stream,ZipFile, WriteDelegate, JitStream, ZipOutputStream }
	public enum CompressionMethod { None= 0, Deflate= 0x08,  }
	public enum EncryptionAlgorithm { None= 0, PkzipWeak= 0x1, Unsupported= 0x4 }
	public delegate void WriteDelegate(string entryName, System.IO.Stream stream);
	internal enum CryptoMode { Encrypt, Decrypt }
	}
	namespace Ionic.Zlib {
		public enum CompressionMode { Compress, Decompress }
		public enum FlushType { None, Partial, Sync, Full, Finish}
		public enum CompressionStrategy { Default=0, Filtered=1, HuffmanOnly=2,}
		  /// <summary>
		  /// Values start at 1950, so no member is 0 and default(ZlibStreamFlavor) matches no named
		  /// member.
		  /// </summary>
		  internal enum ZlibStreamFlavor { ZLIB=1950, DEFLATE=1951, GZIP=1952 }
		  internal enum BlockState {NeedMore=0, BlockDone, FinishStarted, FinishDone }
		  internal enum DeflateFlavor {Store, Fast, Slow}
		}
