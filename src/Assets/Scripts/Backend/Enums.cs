/// <summary>
/// State and event enumerations for the viewer's tools, scenes and property list. Most begin with
/// NONE, which is the value an unassigned field of that type holds, since it is the zero member.
/// </summary>
public enum CameraState
{
	NONE,
	FREE
}

public enum IDSceneEvent
{
	LOADPROPERTYFROMID,
	EXIT,
}


public enum ViewerEvent
{
	NONE,
	TOOL,
	CAMERA,
	AREA,
	MEASUREMENT,
	FLYTHROUGH,
	FLOOR,
	GYROSCOPE,
	OCULUS,
	DESTROY,
	CANCEL,
	MOVE,
	FLOORCHANGE, //For smooth floor lerping
	STARTHOME,
	STARTINFOVIEW,
	STARTWALKIN,
	TAP,
	DOUBLETAP,
	RETURNTOSELECTSCREEN
}

public enum eApplicationState
{
	PLAY,
	HOME,
	INFOVIEW,
	WALKIN
}



/// <summary>
/// ImportedProperty starts as AVAILABLE, PropertyLoader sets DOWNLOADING, and the load callbacks
/// end in READYTOVIEW or UNAVAILABLE.
/// </summary>
public enum PropertyImportState
{
	UNKNOWN,
	UNAVAILABLE,
	AVAILABLE,
	DOWNLOADING,
	READYTOVIEW
}


public enum OutlinerUIEvent
{
	NONE,
	SELECTPROPERTY,
	SYNCHRONISE,
	DOWNLOADCURRENT,
	VIEWCURRENT,
	ACTIVATESMALL,
	ACTIVATEMEDIUM,
	SORTBYPRICE,
	SORTBYSUBURB,
	SORTBYSTATUS,
	REVERSESORT,
	CLEARCACHE,
	SORT
}


public enum OutlinerEvent
{
	SYNC,
	VIEWCURRENT,
	DOWNLOADCURRENT,
	SELECTPROPERTY,
	REFRESHPROPERTIES,
	CLEARCACHEDATA,
	EXIT,
}

public enum ePhotoToolState
{
	NONE,
	ENABLED,
	DISABLED
}


public enum ePhotoEvent
{
	NONE,
	ENABLE,
	DISABLE,
	SWITCH,
	TOGGLE,
	NEXTPHOTO,
	PREVIOUSPHOTO
}

public enum eMeasureEvent
{
	NONE,
	STARTLINE,
	STARTAREA,
	STARTSQUARE,
	DISABLE,
	HIDE,
	SHOW,
	TOGGLEVISIBLE,
	CANCEL
}

public enum eMeasureToolState
{
	NONE,
	LINE,
	AREA,
	SQUARE
}



/// <summary>
/// eFlyEvent and eFlyToolState list the same rooms in the same order, so their numeric values line
/// up.
/// </summary>
public enum eFlyEvent
{
	NONE,
	BEDROOM,
	KITCHEN,
	DININGROOM,
	BATHROOM
}

public enum eGyroEvent
{
	NONE,
	CALIBRATE,
	ENABLE,
	DISABLE,
	RESET,
	TOGGLE
}

public enum eGyroToolState
{
	NONE,
	ENABLED,
	DISABLED
}

public enum eOculusEvent
{
	NONE,
	CALIBRATE,
	ENABLE,
	DISABLE,
	RESET
}
public enum eOculusToolState
{
	NONE,
	ENABLED,
	DISABLED
}

/// <summary>
/// The event has a TOGGLE member that the matching tool state lacks.
/// </summary>
public enum eFloorEvent
{
	NONE,
	FLOOR1,
	FLOOR2,
	FLOOR3,
	TOGGLE
}

public enum eFloorToolState
{
	NONE,
	FLOOR1,
	FLOOR2,
	FLOOR3,
}

public enum eCamToolState 
{ 
	NONE, 
	DOLLHOUSE, 
	FLOORPLAN,
	WALK
}

public enum eFlyToolState 
{
	NONE,
	BEDROOM, 
	KITCHEN, 
	DININGROOM, 
	BATHROOM
}

public enum eCamEvent 
{ 
	NONE
}
