/// <summary>
/// The app keeps the current task at offset 172 of its object; the turntable writes 0..4 there.
/// Each task goes by three names in the callers: the turntable's, the page's and the native one.
/// </summary>
public enum Task_Type
{
	Task_ConvertDVD = 0,
	TaskType_ConvertVideo = Task_ConvertDVD,
	MAKEISO = Task_ConvertDVD,
	Task_ConvertAVCHD = 1,
	TaskType_ConvertAVCHD = Task_ConvertAVCHD,
	ConvertAVCHDToXXX = Task_ConvertAVCHD,
	Task_ConvertFile = 2,
	TaskType_ConvertFile = Task_ConvertFile,
	ConvertToXXX = Task_ConvertFile,
	Task_DiscUtility = 3,
	TaskType_DiscUtility = Task_DiscUtility,
	COMPARISON = Task_DiscUtility,
	Task_CopyToGo = 4,
	TaskType_CopytoGo = Task_CopyToGo,
	BACKUP = Task_CopyToGo,
	// No current task.
	Task_Max = 5
}

/// <summary>
/// Index of each shared dictionary in CGridMgr.resources.
/// </summary>
public enum RESOURCE_OFFSET
{
	RESOURCE_BTNSTYLE = 0,
	RESOURCE_DEVICEBTN = 4,
	RESOURCE_COMMON = 6,
	RESOURCE_BTNSTYLE_SYSTEM = 7,
	RESOURCE_WIZARDBTN = 10,
	RESOURCE_DATATEMPLATE = 12
}

/// <summary>
/// Tool tip string ids of the window buttons.
/// </summary>
public enum IDS_OF_TT
{
	IDS_STRING1716 = 1716,
	IDS_STRING1717 = 1717,
	IDS_STRING1718 = 1718
}

public enum STATUSBAR_TYPE
{
	SB_TYPE_NONE = 0
}

public enum eInstActivation
{
	INST_ACTIVATION_PURCHASE,
	INST_ACTIVATION_ACTIV
}
