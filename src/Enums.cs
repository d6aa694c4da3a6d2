/// <summary>
/// Plain enumerations used for UI layout, animation playback, auto-scrolling, ad placement and
/// sizing, license check results, dialog outcomes, months, controller inputs and cell access. Most
/// members take implicit values counting up from zero in declaration order, so reordering them
/// changes their numbers.
/// </summary>
public enum AlignmentPMGUI
{
	Horizontal,
	Vertical,
}

public enum AnimationType
{
	Once,
	Loop,
	PingPong
}

public enum AnimationState
{
	Play,
	Pause,
	Stop
}

public enum AutoScrollType
{
	None,
	Repeat,
	Pinpong
}

public enum AN_CameraCaptureType
{
	Thumbnail,
	FullSizePhoto
}

public enum AN_LicenseRequestResult
{
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}

public enum AN_PlusBtnAnnotation
{
	ANNOTATION_NONE,
	ANNOTATION_BUBBLE,
	ANNOTATION_INLINE
}

public enum AN_PlusBtnSize
{
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}

public enum AchievementType
{
	Score,
	Combination,
	Other
}

public enum AdMobAdPlacement
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}

public enum AdMobAndroidAd
{
	phone320x50,
	tablet300x250,
	tablet468x60,
	tablet728x90,
	smartBanner
}

public enum AdVariant
{
	standard,
	background,
	main_menu
}

/// <summary>
/// Values are explicit and equal Android's Activity result constants: OK is -1, canceled is 0,
/// first user is 1.
/// </summary>
public enum AdroidActivityResultCodes
{
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

public enum AndroidDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

/// <summary>
/// JANUARY is 0, so a member's value plus 1 gives the calendar month number, e.g. MARCH is 2, month
/// 3.
/// </summary>
public enum AndroidMonth
{
	JANUARY,
	FEBRUARY,
	MARCH,
	APRIL,
	MAY,
	JUNE,
	JULY,
	AUGUST,
	SEPTEMBER,
	OCTOBER,
	NOVEMBER,
	DECEMBER
}

public enum BannerPosition
{
	bottom_left,
	bottom_center,
	bottom_right,
	up_left,
	up_center,
	up_right
}

public enum CellAccess
{
	OwnCell,
	AnyCell
}

/// <summary>
/// Analog axes and triggers are kept apart from the digital inputs in ControllerButtons.
/// </summary>
public enum ControllerAnalogs
{
	LEFTX,
	LEFTY,
	RIGHTX,
	RIGHTY,
	LEFTTRIGGER,
	RIGHTTRIGGER
}

public enum ControllerButtons
{
	LAS_BUTTON,
	RAS_BUTTON,
	BUTX,
	BUTY,
	BUTA,
	BUTB,
	UP,
	DOWN,
	LEFT,
	RIGHT,
	LEFTTOP,
	RIGHTTOP,
	PAUSE
}
