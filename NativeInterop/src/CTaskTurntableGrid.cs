/*
 * Runs a ring of five task buttons and their labels; each one's slot on the ring comes from an
 * unmanaged point list, and slot 0 holds the current task. Each click handler reads slot 0 and
 * returns if that task is already current. Otherwise it stops preview playback and resets the
 * default profile of the grid being left where needed, and writes the new task type at a fixed
 * offset behind the AfxGetApp pointer. It then calls ExchangeButtonInfo, SetPointToTop,
 * AnimateButton and UpdatePath in that order, and finally switches the main page. AnimateButton
 * walks the list; for each point, DoBtnAnimation moves and scales the button, and
 * DoTextBlockAnimation moves, fades, resizes and recolours the label using key frames from
 * GenerateKeyFrames. Slot layouts live in the readonly info fields, indexed by slot number rather
 * than by task, and m_dAnimationDuration carries the chosen duration from the button animation to
 * the label animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using WPFHelper;


/// <summary>
///  big circle task button
/// </summary>
internal unsafe partial class CTaskTurntableGrid : CGridWrapper
{
    /// <summary>
    /// the point info list
    /// </summary>
    CTaskTurntablePointList* m_pTaskTurntablePointList;

    /// <summary>
    /// AnimateButton picks one of these buttons by the task type of each point, together with the
    /// translate transform, scale transform and label fields of the same task, so the five groups
    /// of fields must stay in step by task.
    /// </summary>
    Button m_pConvertDVDBtn;    /// convert dvd btn
    Button m_pConvertAVCHDBtn;  /// convert avchd btn
    Button m_pConvertFileBtn;   /// convert file btn
    Button m_pCopyToGoBtn;      /// copy to go btn
    Button m_pDiscUtilityBtn;   /// disc utility btn

    /// convert dvd button translate transform
    TranslateTransform m_pConvertDVDBtnTranslateTransform;
    /// convert avchd button translate transform
    TranslateTransform m_pConvertAVCHDBtnTranslateTransform;
    /// convert file button translate transform
    TranslateTransform m_pConvertFileBtnTranslateTransform;
    /// copy to go button translate transform
    TranslateTransform m_pCopyToGoBtnTranslateTransform;
    /// disc utility button translate transform
    TranslateTransform m_pDiscUtilityBtnTranslateTransform;

    /// convert dvd button scale transform
    ScaleTransform m_pConvertDVDBtnScaleTransform;
    /// convert avchd button scale transform
    ScaleTransform m_pConvertAVCHDBtnScaleTransform;
    /// convert file button scale transform
    ScaleTransform m_pConvertFileBtnScaleTransform;
    /// copy to go button scale transform
    ScaleTransform m_pCopyToGoBtnScaleTransform;
    /// disc utility button scale transform
    ScaleTransform m_pDiscUtilityBtnScaleTransform;

    /// convert dvd button info
    readonly CButtonInfo m_convertDVDBtnInfo;
    /// copy to go button info
    readonly CButtonInfo m_copyToGoBtnInfo;
    /// disc utility button info
    readonly CButtonInfo m_discUtilityBtnInfo;
    /// convert file button info
    readonly CButtonInfo m_convertFileBtnInfo;
    /// convert avchd button info
    readonly CButtonInfo m_convertAVCHDBtnInfo;

    /// convert dvd text block
    TextBlock m_pConvertDVDText;
    /// convert avchd text block
    TextBlock m_pConvertAVCHDText;
    /// convert file text block
    TextBlock m_pConvertFileText;
    /// copy to go text block
    TextBlock m_pCopyToGoText;
    /// disc utility text block
    TextBlock m_pDiscUtilityText;

    /// <summary>
    /// Label layouts per slot: slot 0 reads m_convertDVDTextBlockInfo, 1 copy to go, 2 disc
    /// utility, 3 convert file and 4 convert AVCHD, whichever label is moving into that slot;
    /// DoTextBlockAnimation and GenerateKeyFrames both rely on this mapping.
    /// </summary>
    readonly CTextBlockInfo m_convertDVDTextBlockInfo;      /// convert dvd text block info
    readonly CTextBlockInfo m_copyToGoTextBlockInfo;        /// copy to go text block info
    readonly CTextBlockInfo m_discUtilityTextBlockInfo;     /// disc utility text block info
    readonly CTextBlockInfo m_convertFileTextBlockInfo;     /// convert file text block info
    readonly CTextBlockInfo m_convertAVCHDTextBlockInfo;    /// convert avchd text block info

    /// animation time
    double m_dAnimationDuration;

    /// <summary>
    /// release the point info list
    /// </summary>
    void DeleteTaskTurntablePointList()
    {
        // A null pointer skips the release, so calling this when the list was never created, or
        // was already released, does nothing harmful here.
        if (null != m_pTaskTurntablePointList)
        {
            CTaskTurntablePointList.Delete(m_pTaskTurntablePointList);
        }
        // Clearing the pointer after the release makes a second call, such as a repeated Dispose,
        // skip the delete.
        m_pTaskTurntablePointList = null;
    }

    /// <summary>
    /// Merges the style dictionaries used by the grid's buttons and tiles, picked by index from
    /// CGridMgr.resources; the only result is true.
    /// </summary>
    protected override bool PrepareResource()
    {
        /// BtnTemplate
        AddMergedResource(CGridMgr.resources[(int)RESOURCE_OFFSET.RESOURCE_BTNSTYLE]);

        /// ConvertFileTileTemplate
        AddMergedResource(CGridMgr.resources[5]);

        /// CopyToGoTileTemplate
        AddMergedResource(CGridMgr.resources[1]);

        /// MainFormItemsDefaultsStyles
        AddMergedResource(CGridMgr.resources[14]);

        return true;
    }

    /// <summary>
    /// Each click handler is bound through the button's element name string, so the strings here
    /// name the same buttons that AnimateButton later animates.
    /// </summary>
    protected override bool PrepareEventHanlder()
    {
        /// add convert dvd button click event handler
        ON_BTN_CLICK("ConvertDVDBtn", OnConvertDVD);
        /// add convert avchd button click event handler
        ON_BTN_CLICK("ConvertAVCHDBtn", OnConvertAVCHD);
        /// add copy to go button click event handler
        ON_BTN_CLICK("CopyToGoBtn", OnCopyToGo);
        /// add disc utility button click event handler
        ON_BTN_CLICK("DiscUtilityBtn", OnDiscUtility);
        /// add convert file button click event handler
        ON_BTN_CLICK("ConvertFileBtn", OnConvertFile);

        /// add load event handler, set infos to buttons
        ON_LOADED(OnLoaded);

        return true;
    }

    /// <summary>
    /// The int at offset 408 behind GetMainDataMgr is set to 1 before any check, so it is written
    /// even when convert DVD is already the current task and the handler returns early.
    /// </summary>
    protected void OnConvertDVD(object sender, RoutedEventArgs args)
    {
        *( int* )( ( byte* )CGlobalService.GetInstance().GetMainDataMgr() + 408 ) = 1;

        // Slot 0 holds the current task; with no point there the handler stops. The list pointer
        // itself is not checked here, so the list must exist before any button is clicked.
        CTaskTurntablePoint* pPoint = m_pTaskTurntablePointList->GetPointInfo(0);
        if (null == pPoint)
        {
            return;
        }

        // Clicking the task that is already current ends here, so nothing animates and the page is
        // not switched again.
        if (pPoint->m_TaskType == Task_Type.Task_ConvertDVD)
        {
            return;
        }

        // Preview playback stops when leaving copy to go, AVCHD or file; leaving disc utility for
        // DVD does not stop it.
        if (( pPoint->m_TaskType == Task_Type.Task_CopyToGo ) ||
            ( pPoint->m_TaskType == Task_Type.Task_ConvertAVCHD ) ||
            ( pPoint->m_TaskType == Task_Type.Task_ConvertFile ))
        {
            StopPlay();
        }
        // The grid being left, file or AVCHD, gets its default profile selected again; copy to go
        // and disc utility get no such reset.
        if( pPoint->m_TaskType == Task_Type.Task_ConvertFile )
            CGridMgr.mainGrid.ConvertFileGrid.SetDefSelProfile();
        if( pPoint->m_TaskType == Task_Type.Task_ConvertAVCHD )
            CGridMgr.mainGrid._ConvertAVCHDGrid.SetDefSelProfile();

        *( int* )( ( byte* )CGlobalService.GetInstance().AfxGetApp() + 172 ) = (int)Task_Type.Task_ConvertDVD;

        // The task type has already been written at offset 172 behind AfxGetApp.
        // ExchangeButtonInfo runs while slot 0 still holds the old task, SetPointToTop then brings
        // DVD to slot 0, and AnimateButton reads the points as SetPointToTop left them. UpdatePath
        // is called only after the storyboards are built.
        ExchangeButtonInfo();
        m_pTaskTurntablePointList->SetPointToTop(Task_Type.Task_ConvertDVD);
        AnimateButton();
        m_pTaskTurntablePointList->UpdatePath();
        //変換ページを表示する
        CGridMgr.mainGrid.SwitchToConvertDVD();
    }

    /// <summary>
    /// Follows OnConvertDVD for the AVCHD task, including the write of 1 at offset 408 behind
    /// GetMainDataMgr before any check.
    /// </summary>
    protected void OnConvertAVCHD(object sender, RoutedEventArgs args)
    {
        *( int* )( ( byte* )CGlobalService.GetInstance().GetMainDataMgr() + 408 ) = 1;

        CTaskTurntablePoint* pPoint = m_pTaskTurntablePointList->GetPointInfo(0);
        if (null == pPoint)
        {
            return;
        }

        if (pPoint->m_TaskType == Task_Type.Task_ConvertAVCHD)
        {
            return;
        }

        // Playback stops when leaving DVD, copy to go or file; leaving disc utility does not stop
        // it.
        if ((pPoint->m_TaskType == Task_Type.Task_ConvertDVD) ||
            (pPoint->m_TaskType == Task_Type.Task_CopyToGo) ||
            (pPoint->m_TaskType == Task_Type.Task_ConvertFile))
        {
            StopPlay();
        }
        // Leaving DVD or file resets that grid's default profile before the switch.
        if (pPoint->m_TaskType == Task_Type.Task_ConvertDVD)
            CGridMgr.mainGrid.ConvertDVDGrid.SetDefSelProfile();
        if (pPoint->m_TaskType == Task_Type.Task_ConvertFile)
            CGridMgr.mainGrid.ConvertFileGrid.SetDefSelProfile();

        *( int* )( ( byte* )CGlobalService.GetInstance().AfxGetApp() + 172 ) = (int)Task_Type.Task_ConvertAVCHD;

        // Same order as in OnConvertDVD: exchange, move AVCHD to slot 0, animate from the updated
        // points, then update the path.
        ExchangeButtonInfo();
        m_pTaskTurntablePointList->SetPointToTop(Task_Type.Task_ConvertAVCHD);
        AnimateButton();
        m_pTaskTurntablePointList->UpdatePath();

        /// switch to convert AVCHD page
        CGridMgr.mainGrid.SwitchToConvertAVCHD();
    }

    /// <summary>
    /// Copy to go writes nothing behind GetMainDataMgr and resets no grid profile; it only stops
    /// playback when leaving one of the three convert tasks.
    /// </summary>
    protected void OnCopyToGo(object sender, RoutedEventArgs args)
    {
        CTaskTurntablePoint* pPoint = m_pTaskTurntablePointList->GetPointInfo(0);
        if (null == pPoint)
        {
            return;
        }

        if (pPoint->m_TaskType == Task_Type.Task_CopyToGo)
        {
            return;
        }

        if ((pPoint->m_TaskType == Task_Type.Task_ConvertDVD) ||
            (pPoint->m_TaskType == Task_Type.Task_ConvertAVCHD) ||
            (pPoint->m_TaskType == Task_Type.Task_ConvertFile))
        {
            StopPlay();
        }

        *( int* )( ( byte* )CGlobalService.GetInstance().AfxGetApp() + 172 ) = (int)Task_Type.Task_CopyToGo;

        // Same four-step sequence as the other handlers, with copy to go moved to slot 0.
        ExchangeButtonInfo();
        m_pTaskTurntablePointList->SetPointToTop(Task_Type.Task_CopyToGo);
        AnimateButton();
        m_pTaskTurntablePointList->UpdatePath();

        /// switch to copy to go page
        CGridMgr.mainGrid.SwitchToCopyToGo();
    }

    /// <summary>
    /// Leaving any of the other four tasks stops playback here, and no grid profile is reset.
    /// </summary>
    protected void OnDiscUtility(object sender, RoutedEventArgs args)
    {
        CTaskTurntablePoint* pPoint = m_pTaskTurntablePointList->GetPointInfo(0);
        if (null == pPoint)
        {
            return;
        }

        if (pPoint->m_TaskType == Task_Type.Task_DiscUtility)
        {
            return;
        }

        if ((pPoint->m_TaskType == Task_Type.Task_ConvertDVD) ||
            (pPoint->m_TaskType == Task_Type.Task_ConvertAVCHD) ||
            (pPoint->m_TaskType == Task_Type.Task_ConvertFile) ||
            (pPoint->m_TaskType == Task_Type.Task_CopyToGo))
        {
            StopPlay();
        }

        *( int* )( ( byte* )CGlobalService.GetInstance().AfxGetApp() + 172 ) = (int)Task_Type.Task_DiscUtility;

        // Same four-step sequence as the other handlers, with disc utility moved to slot 0.
        ExchangeButtonInfo();
        m_pTaskTurntablePointList->SetPointToTop(Task_Type.Task_DiscUtility);
        AnimateButton();
        m_pTaskTurntablePointList->UpdatePath();
        //ディスクユーティリティページを表示する
        CGridMgr.mainGrid.SwitchToDiscUtility();
    }

    /// <summary>
    /// Convert file stops playback when leaving DVD, AVCHD or copy to go, and resets the DVD or
    /// AVCHD grid's default profile when leaving those.
    /// </summary>
    protected void OnConvertFile(object sender, RoutedEventArgs args)
    {
        CTaskTurntablePoint* pPoint = m_pTaskTurntablePointList->GetPointInfo(0);
        if (null == pPoint)
        {
            return;
        }

        if (pPoint->m_TaskType == Task_Type.Task_ConvertFile)
        {
            return;
        }

        if ((pPoint->m_TaskType == Task_Type.Task_ConvertDVD) ||
            (pPoint->m_TaskType == Task_Type.Task_ConvertAVCHD) ||
            (pPoint->m_TaskType == Task_Type.Task_CopyToGo))
        {
            StopPlay();
        }
        if (pPoint->m_TaskType == Task_Type.Task_ConvertDVD)
            CGridMgr.mainGrid.ConvertDVDGrid.SetDefSelProfile();
        if (pPoint->m_TaskType == Task_Type.Task_ConvertAVCHD)
            CGridMgr.mainGrid._ConvertAVCHDGrid.SetDefSelProfile();

        *( int* )( ( byte* )CGlobalService.GetInstance().AfxGetApp() + 172 ) = (int)Task_Type.Task_ConvertFile;

        // Same four-step sequence as the other handlers, with convert file moved to slot 0.
        ExchangeButtonInfo();
        m_pTaskTurntablePointList->SetPointToTop(Task_Type.Task_ConvertFile);
        AnimateButton();
        m_pTaskTurntablePointList->UpdatePath();

        /// switch to convert file page
        CGridMgr.mainGrid.SwitchToConvertFile();
    }

    /// <summary>
    /// animation time
    /// </summary>
    public double AnimationDuration
    {
        // Returns the duration last chosen by DoBtnAnimation: 0.5 after a one-step move and 1.0
        // after a longer one. A skipped move leaves the earlier value in place.
        get
        {
            return m_dAnimationDuration;
        }
    }

    /// <summary>
    /// Animate button up or down
    /// </summary>
    void AnimateButton()
    {
        // Unlike the click handlers, this checks the list pointer itself before walking it.
        if (null == m_pTaskTurntablePointList)
        {
            return;
        }

        int nLength = m_pTaskTurntablePointList->Count();

        // Slot i is the point's position before the move; the destination is worked out inside the
        // two animation methods from i and the point's step count.
        for (int i = 0; i < nLength; i++)
        {
            CTaskTurntablePoint* pPointInfo = m_pTaskTurntablePointList->GetPointInfo(i);
            if (null == pPointInfo)
            {
                // A missing point ends the whole pass, so points after it are not animated.
                break;
            }

            string pStrBtnName = null;
            string pStrTTName = null;
            string pStrSTName = null;

            TranslateTransform pTranslateTransform = null;
            ScaleTransform pScaleTransform = null;

            Button pBtn = null;
            TextBlock pTextBlock = null;

            // A task type outside these five leaves the button, transforms and label null, so both
            // animation methods return at once for that point.
            switch (pPointInfo->m_TaskType)
            {
                case Task_Type.Task_ConvertDVD:
                    pStrBtnName = "ConvertDVDBtn";
                    pStrTTName = "ConvertDVDBtnTranslateTransform";
                    pStrSTName = "ConvertDVDBtnScaleTransform";
                    pTranslateTransform = m_pConvertDVDBtnTranslateTransform;
                    pScaleTransform = m_pConvertDVDBtnScaleTransform;
                    pBtn = m_pConvertDVDBtn;
                    pTextBlock = m_pConvertDVDText;
                    break;
                case Task_Type.Task_ConvertAVCHD:
                    pStrBtnName = "ConvertAVCHDBtn";
                    pStrTTName = "ConvertAVCHDBtnTranslateTransform";
                    pStrSTName = "ConvertAVCHDBtnScaleTransform";
                    pTranslateTransform = m_pConvertAVCHDBtnTranslateTransform;
                    pScaleTransform = m_pConvertAVCHDBtnScaleTransform;
                    pBtn = m_pConvertAVCHDBtn;
                    pTextBlock = m_pConvertAVCHDText;
                    break;
                case Task_Type.Task_ConvertFile:
                    pStrBtnName = "ConvertFileBtn";
                    pStrTTName = "ConvertFileBtnTranslateTransform";
                    pStrSTName = "ConvertFileBtnScaleTransform";
                    pTranslateTransform = m_pConvertFileBtnTranslateTransform;
                    pScaleTransform = m_pConvertFileBtnScaleTransform;
                    pBtn = m_pConvertFileBtn;
                    pTextBlock = m_pConvertFileText;
                    break;
                case Task_Type.Task_DiscUtility:
                    pStrBtnName = "DiscUtilityBtn";
                    pStrTTName = "DiscUtilityBtnTranslateTransform";
                    pStrSTName = "DiscUtilityBtnScaleTransform";
                    pTranslateTransform = m_pDiscUtilityBtnTranslateTransform;
                    pScaleTransform = m_pDiscUtilityBtnScaleTransform;
                    pBtn = m_pDiscUtilityBtn;
                    pTextBlock = m_pDiscUtilityText;
                    break;
                case Task_Type.Task_CopyToGo:
                    pStrBtnName = "CopyToGoBtn";
                    pStrTTName = "CopyToGoBtnTranslateTransform";
                    pStrSTName = "CopyToGoBtnScaleTransform";
                    pTranslateTransform = m_pCopyToGoBtnTranslateTransform;
                    pScaleTransform = m_pCopyToGoBtnScaleTransform;
                    pBtn = m_pCopyToGoBtn;
                    pTextBlock = m_pCopyToGoText;
                    break;
            }

            // The button animation must run before the label one, because DoBtnAnimation stores
            // m_dAnimationDuration and DoTextBlockAnimation reads it for the same point.
            DoBtnAnimation(pPointInfo, i, pBtn, pTranslateTransform, pScaleTransform, pStrTTName, pStrSTName);

            DoTextBlockAnimation(pPointInfo, i, pTextBlock);
        }
    }

    /// <summary>
    /// Builds one storyboard for a button moving forward m_nHeadTaskToTail slots from nBtnIndex.
    /// Two path animations drive the X and Y of its translate transform, and two key frame
    /// animations built for the destination slot drive the ScaleX and ScaleY of its scale
    /// transform.
    /// </summary>
    void DoBtnAnimation(CTaskTurntablePoint* pTaskTurntablePoint, int nBtnIndex, Button pBtn, 
                        TranslateTransform pTranslateTransform, ScaleTransform pScaleTransform, 
                        string pStrTTName, string pStrSTName)
    {
        // A missing point, button or translate transform skips the button; m_dAnimationDuration
        // then keeps its earlier value, which the label animation still reads.
        if ((null == pTaskTurntablePoint) || (null == pBtn) || (null == pTranslateTransform))
        {
            return;
        }

        /// tranfer btn for nHeadTaskToTail times
        int nHeadTaskToTail = pTaskTurntablePoint->m_nHeadTaskToTail;
        // Zero steps means this point stays in its slot, so no storyboard is built and the stored
        // duration is not touched.
        if (nHeadTaskToTail == 0)
        {
            return;
        }

        // One step takes 0.5 s and any longer move takes 1.0 s. For example, two steps give 1.0 s,
        // so each step of the label's key frames lasts 0.5 s.
        double dDuration = 1.0;
        m_dAnimationDuration = 1.0;
        
        if (nHeadTaskToTail == 1)
        {
            /// twice 
            /// btn from tail to head, then from head to tail
            dDuration = 0.5;
            m_dAnimationDuration = 0.5;
        }

        Storyboard pStoryboard = new Storyboard();
        // Called with the step count minus one and the starting slot; true is used for the
        // animation targeted at X and false for the one targeted at Y.
        DoubleAnimationUsingPath pDoubleAnimationUsingPath = GetDoubleAnimationUsingPath(nHeadTaskToTail - 1, nBtnIndex, true);

        /// animation
        /// the animation can run
        pDoubleAnimationUsingPath.BeginTime = TimeSpan.FromSeconds(0);
        pDoubleAnimationUsingPath.Duration = new Duration(TimeSpan.FromSeconds(dDuration));

        // Targets are given by name, so Begin(pBtn) must be able to resolve pStrTTName and
        // pStrSTName from the button's name scope.
        Storyboard.SetTargetName(pDoubleAnimationUsingPath, pStrTTName);
        Storyboard.SetTargetProperty(pDoubleAnimationUsingPath, new PropertyPath(TranslateTransform.XProperty));
        pStoryboard.Children.Add(pDoubleAnimationUsingPath);

        pDoubleAnimationUsingPath = GetDoubleAnimationUsingPath(nHeadTaskToTail - 1, nBtnIndex, false);

        /// animation
        /// the animation can run
        pDoubleAnimationUsingPath.BeginTime = TimeSpan.FromSeconds(0);
        pDoubleAnimationUsingPath.Duration = new Duration(TimeSpan.FromSeconds(dDuration));

        Storyboard.SetTargetName(pDoubleAnimationUsingPath, pStrTTName);
        Storyboard.SetTargetProperty(pDoubleAnimationUsingPath, new PropertyPath(TranslateTransform.YProperty));
        pStoryboard.Children.Add(pDoubleAnimationUsingPath);

        // The destination slot wraps by a single subtraction. With five points, slot 3 moved 3
        // steps gives 6, then 6 - 5 = 1, so the index plus the steps must stay below twice
        // Count().
        int nBtnIndexEx = nBtnIndex + nHeadTaskToTail;
        if (nBtnIndexEx >= m_pTaskTurntablePointList->Count())
        {
            nBtnIndexEx -= m_pTaskTurntablePointList->Count();
        }

        // Scale key frames are built for the destination slot; true is used for ScaleX and false
        // for ScaleY.
        DoubleAnimationUsingKeyFrames pDoubleAnimationUsingKeyFrames = GetDoubleAnimationUsingKeyFrames(nHeadTaskToTail - 1, nBtnIndexEx, true);

        Storyboard.SetTargetName(pDoubleAnimationUsingKeyFrames, pStrSTName);
        Storyboard.SetTargetProperty(pDoubleAnimationUsingKeyFrames, new PropertyPath(ScaleTransform.ScaleXProperty));
        pStoryboard.Children.Add(pDoubleAnimationUsingKeyFrames);

        pDoubleAnimationUsingKeyFrames = GetDoubleAnimationUsingKeyFrames(nHeadTaskToTail - 1, nBtnIndexEx, false);

        Storyboard.SetTargetName(pDoubleAnimationUsingKeyFrames, pStrSTName);
        Storyboard.SetTargetProperty(pDoubleAnimationUsingKeyFrames, new PropertyPath(ScaleTransform.ScaleYProperty));
        pStoryboard.Children.Add(pDoubleAnimationUsingKeyFrames);

        // All four animations start at time 0 in one storyboard, with the two path animations
        // lasting dDuration.
        pStoryboard.Begin( pBtn );
    }

    /// <summary>
    /// Applies a slot's fixed layout to a button: width, height, opacity, margin and alignment come
    /// from the info field of slot nPosOnTurntable, not from the button's own task. Both arguments
    /// must be non-null or nothing changes.
    /// </summary>
    void SetBtnInfo(Button pBtn, TextBlock pTextBlock, int nPosOnTurntable)
    {
        if ((null == pBtn) || (null == pTextBlock))
        {
            return;
        }

        // Slot 0 uses m_convertDVDBtnInfo, 1 copy to go, 2 disc utility, 3 convert file and 4
        // convert AVCHD; any other number leaves the button unchanged.
        switch (nPosOnTurntable)
        {
            case 0:
                pBtn.Width = m_convertDVDBtnInfo.m_width;
                pBtn.Height = m_convertDVDBtnInfo.m_height;
                pBtn.Opacity = m_convertDVDBtnInfo.m_opacity;
                pBtn.Margin = m_convertDVDBtnInfo.m_margin;
                pBtn.HorizontalAlignment = m_convertDVDBtnInfo.m_ha;
                pBtn.VerticalAlignment = m_convertDVDBtnInfo.m_va;
                
                break;
            case 1:
                pBtn.Width = m_copyToGoBtnInfo.m_width;
                pBtn.Height = m_copyToGoBtnInfo.m_height;
                pBtn.Opacity = m_copyToGoBtnInfo.m_opacity;
                pBtn.Margin = m_copyToGoBtnInfo.m_margin;
                pBtn.HorizontalAlignment = m_copyToGoBtnInfo.m_ha;
                pBtn.VerticalAlignment = m_copyToGoBtnInfo.m_va;
                break;
            case 2:
                pBtn.Width = m_discUtilityBtnInfo.m_width;
                pBtn.Height = m_discUtilityBtnInfo.m_height;
                pBtn.Opacity = m_discUtilityBtnInfo.m_opacity;
                pBtn.Margin = m_discUtilityBtnInfo.m_margin;
                pBtn.HorizontalAlignment = m_discUtilityBtnInfo.m_ha;
                pBtn.VerticalAlignment = m_discUtilityBtnInfo.m_va;
                break;
            case 3:
                pBtn.Width = m_convertFileBtnInfo.m_width;
                pBtn.Height = m_convertFileBtnInfo.m_height;
                pBtn.Opacity = m_convertFileBtnInfo.m_opacity;
                pBtn.Margin = m_convertFileBtnInfo.m_margin;
                pBtn.HorizontalAlignment = m_convertFileBtnInfo.m_ha;
                pBtn.VerticalAlignment = m_convertFileBtnInfo.m_va;
                break;
            case 4:
                pBtn.Width = m_convertAVCHDBtnInfo.m_width;
                pBtn.Height = m_convertAVCHDBtnInfo.m_height;
                pBtn.Opacity = m_convertAVCHDBtnInfo.m_opacity;
                pBtn.Margin = m_convertAVCHDBtnInfo.m_margin;
                pBtn.HorizontalAlignment = m_convertAVCHDBtnInfo.m_ha;
                pBtn.VerticalAlignment = m_convertAVCHDBtnInfo.m_va;
                break;
        }
    }

    /// <summary>
    /// Animates a label moving nHeadTaskToTail slots forward from nTextBlockIndex. Opacity and
    /// margin step through each slot passed, while font size and colour go straight to those of the
    /// destination slot.
    /// </summary>
    void DoTextBlockAnimation(CTaskTurntablePoint* pTaskTurntablePoint, int nTextBlockIndex, TextBlock pTextBlock)
    {
        if ((null == pTaskTurntablePoint) || (null == pTextBlock))
        {
            return;
        }

        /// tranfer TextBlock for nHeadTaskToTail times
        int nHeadTaskToTail = pTaskTurntablePoint->m_nHeadTaskToTail;
        // Zero or negative step counts skip the label entirely.
        if (nHeadTaskToTail <= 0)
        {
            return;
        }

        Storyboard pStoryboard = new Storyboard();

        // Same single wrap as for the button: with five points, slot 4 moved 2 steps gives 6 - 5 =
        // 1.
        int nTextBlockIndexEx = nTextBlockIndex + nHeadTaskToTail;
        if (nTextBlockIndexEx >= m_pTaskTurntablePointList->Count())
        {
            nTextBlockIndexEx -= m_pTaskTurntablePointList->Count();
        }

        // Uses the value DoBtnAnimation just stored, so the label's key frames span the same time
        // as the button's path when both ran for this point.
        double dDuration = m_dAnimationDuration;
        DoubleAnimationUsingKeyFrames pDUKF = new DoubleAnimationUsingKeyFrames();
        ThicknessAnimationUsingKeyFrames pThicknessAnimationUsingKeyFrames = new ThicknessAnimationUsingKeyFrames();
        // Fills the margin and opacity key frames, one of each per slot passed.
        GenerateKeyFrames(pThicknessAnimationUsingKeyFrames, pDUKF, nTextBlockIndex, nHeadTaskToTail, dDuration);

        DoubleAnimation pDoubleAnimation = new DoubleAnimation();
        ColorAnimationUsingKeyFrames pColorAnimationUsingKeyFrames = new ColorAnimationUsingKeyFrames();
        SplineColorKeyFrame pStart = new SplineColorKeyFrame();
        SplineColorKeyFrame pFinal = new SplineColorKeyFrame();

        // The destination slot picks the target font size and colour. The weight is set at once
        // rather than animated: bold only when landing in slot 0, normal elsewhere.
        switch (nTextBlockIndexEx)
        {
            case 0:
                pDoubleAnimation.To = m_convertDVDTextBlockInfo.m_dFondSize;
                pFinal.KeyTime = TimeSpan.FromSeconds(dDuration);
                pFinal.Value = m_convertDVDTextBlockInfo.m_forground;
                pTextBlock.FontWeight = FontWeights.Bold;
                break;
            case 1:
                pDoubleAnimation.To = m_copyToGoTextBlockInfo.m_dFondSize;
                pFinal.KeyTime = TimeSpan.FromSeconds(dDuration);
                pFinal.Value = m_copyToGoTextBlockInfo.m_forground;
                pTextBlock.FontWeight = FontWeights.Normal;
                break;
            case 2:
                pDoubleAnimation.To = m_discUtilityTextBlockInfo.m_dFondSize;
                pFinal.KeyTime = TimeSpan.FromSeconds(dDuration);
                pFinal.Value = m_discUtilityTextBlockInfo.m_forground;
                pTextBlock.FontWeight = FontWeights.Normal;
                break;
            case 3:
                pDoubleAnimation.To = m_convertFileTextBlockInfo.m_dFondSize;
                pFinal.KeyTime = TimeSpan.FromSeconds(dDuration);
                pFinal.Value = m_convertFileTextBlockInfo.m_forground;
                pTextBlock.FontWeight = FontWeights.Normal;
                break;
            case 4:
                pDoubleAnimation.To = m_convertAVCHDTextBlockInfo.m_dFondSize;
                pFinal.KeyTime = TimeSpan.FromSeconds(dDuration);
                pFinal.Value = m_convertAVCHDTextBlockInfo.m_forground;
                pTextBlock.FontWeight = FontWeights.Normal;
                break;
        }

        // The colour starts from the label's current colour; the cast requires Foreground to be a
        // SolidColorBrush.
        pStart.KeyTime = TimeSpan.FromSeconds(0);
        pStart.Value = ( ( SolidColorBrush )pTextBlock.Foreground ).Color;

        pColorAnimationUsingKeyFrames.KeyFrames.Add(pStart);
        pColorAnimationUsingKeyFrames.KeyFrames.Add(pFinal);

        // All four animations target the label by its Name, so the label must be named and
        // resolvable when Begin(pTextBlock) runs.
        Storyboard.SetTargetName(pDUKF, pTextBlock.Name);
        Storyboard.SetTargetProperty(pDUKF, new PropertyPath(TextBlock.OpacityProperty));
        pStoryboard.Children.Add(pDUKF);

        Storyboard.SetTargetName(pThicknessAnimationUsingKeyFrames, pTextBlock.Name);
        Storyboard.SetTargetProperty(pThicknessAnimationUsingKeyFrames, new PropertyPath(TextBlock.MarginProperty));
        pStoryboard.Children.Add( pThicknessAnimationUsingKeyFrames );

        Storyboard.SetTargetName(pDoubleAnimation, pTextBlock.Name);
        Storyboard.SetTargetProperty(pDoubleAnimation, new PropertyPath(TextBlock.FontSizeProperty));

        pStoryboard.Children.Add(pDoubleAnimation);

        // The label's colour goes to the one of the slot it ends in.
        Storyboard.SetTargetName(pColorAnimationUsingKeyFrames, pTextBlock.Name);
        // The path (0).(1) walks first to Foreground and then to that brush's Color, since a
        // brush's colour cannot be reached through a single property.
        Storyboard.SetTargetProperty(pColorAnimationUsingKeyFrames, new PropertyPath("(0).(1)", TextBlock.ForegroundProperty, SolidColorBrush.ColorProperty));
        pStoryboard.Children.Add(pColorAnimationUsingKeyFrames);
        pStoryboard.Begin( pTextBlock );
    }

    /// <summary>
    /// Adds one margin frame and one opacity frame per step, each at the end of its share of
    /// dDuration, taking the values of the slot reached at that step.
    /// </summary>
    void GenerateKeyFrames(ThicknessAnimationUsingKeyFrames pThicknessAnimationUsingKeyFrames, DoubleAnimationUsingKeyFrames pDUKF, int nStart, int nPathCount, double dDuration)
    {
        // The zero check also keeps dDuration / nPathCount from dividing by zero.
        if ((null == pThicknessAnimationUsingKeyFrames) || (0 == nPathCount) || (null == pDUKF))
        {
            return;
        }

        /// time for transfer animation once time
        double dDiv = dDuration / nPathCount;
        
        /// count of the time
        int nCount = 0;

        // Example: dDuration 1.0, nStart 3 and nPathCount 3 with five points give dDiv = 1/3,
        // visiting slots 4, 0 and 1 at about 0.33, 0.67 and 1.0 s.
        for (int i = nStart + 1; i <= nStart + nPathCount; i++)
        {
            int nIndex = i;
            // Single wrap, as in the callers; i never exceeds nStart + nPathCount.
            if (nIndex >= m_pTaskTurntablePointList->Count())
            {
                nIndex -= m_pTaskTurntablePointList->Count();
            }

            nCount++;

            SplineThicknessKeyFrame pSTKF = new SplineThicknessKeyFrame();
            SplineDoubleKeyFrame pSDKF = new SplineDoubleKeyFrame();

            switch (nIndex)
            {
                case 0:
                    pSTKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                    pSTKF.Value = m_convertDVDTextBlockInfo.m_margin;
                    pSDKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                    pSDKF.Value = m_convertDVDTextBlockInfo.m_dOpacity;
                    break;
                case 1:
                    pSTKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                    pSTKF.Value = m_copyToGoTextBlockInfo.m_margin;
                    pSDKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                    pSDKF.Value = m_copyToGoTextBlockInfo.m_dOpacity;
                    break;
                case 2:
                    pSTKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                    pSTKF.Value = m_discUtilityTextBlockInfo.m_margin;
                    pSDKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                    pSDKF.Value = m_discUtilityTextBlockInfo.m_dOpacity;
                    break;
                case 3:
                    {
                        // Reaching slot 3 always comes from slot 2, since steps are consecutive.
                        // Two margin frames share the half-step time: slot 2's margin with Top and
                        // Bottom raised by dOffSet, and slot 3's margin with them lowered by
                        // dOffSet. A third frame then holds slot 3's plain margin at the full
                        // step.
                        double dOffSet = 14;
                        SplineThicknessKeyFrame pSTKFEx;

                        pSTKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv - dDiv/2);
                        Thickness pMargin = m_convertFileTextBlockInfo.m_margin;
                        pMargin.Top -= dOffSet;
                        pMargin.Bottom -= dOffSet;
                        pSTKF.Value = pMargin;
                        pSTKFEx = new SplineThicknessKeyFrame();
                        pSTKFEx.KeyTime = TimeSpan.FromSeconds(nCount * dDiv - dDiv/2);
                        Thickness pMarginEx = m_discUtilityTextBlockInfo.m_margin;
                        pMarginEx.Top += dOffSet;
                        pMarginEx.Bottom += dOffSet;
                        pSTKFEx.Value = pMarginEx;
                        pThicknessAnimationUsingKeyFrames.KeyFrames.Add(pSTKFEx);

                        SplineThicknessKeyFrame pSTKFEnd = new SplineThicknessKeyFrame();
                        pSTKFEnd.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                        pSTKFEnd.Value = m_convertFileTextBlockInfo.m_margin;
                        pThicknessAnimationUsingKeyFrames.KeyFrames.Add(pSTKFEnd);

                        // Opacity still gets a single frame here, at the full step like every
                        // other slot.
                        pSDKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                        pSDKF.Value = m_convertFileTextBlockInfo.m_dOpacity;
                        break;
                    }
                case 4:
                    pSTKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                    pSTKF.Value = m_convertAVCHDTextBlockInfo.m_margin;
                    pSDKF.KeyTime = TimeSpan.FromSeconds(nCount * dDiv);
                    pSDKF.Value = m_convertAVCHDTextBlockInfo.m_dOpacity;
                    break;
            }

            // The margin frame for this step is added last, so for slot 3 it follows the two
            // frames already added in the case block.
            pThicknessAnimationUsingKeyFrames.KeyFrames.Add(pSTKF);
            pDUKF.KeyFrames.Add(pSDKF);
        }
    }

    /// <summary>
    /// stop play file
    /// </summary>
    void StopPlay()
    {
        // Playback is stopped only when the main grid has a preview grid; otherwise nothing
        // happens.
        if (null != CGridMgr.mainGrid.PreviewGrid)
        {
            CGridMgr.mainGrid.PreviewGrid.OnStopPlayFile();
        }
    }

    /// <summary>
    /// get current task type
    /// </summary>
    /// <returns></returns>
    public Task_Type CurrentTaskType()
    {
        // Requires the point list to exist. Task_Max is returned when slot 0 has no point, so
        // callers must treat it as no current task.
        CTaskTurntablePoint* pPoint = m_pTaskTurntablePointList->GetPointInfo(0);
        if (null == pPoint)
        {
            return Task_Type.Task_Max;
        }

        return pPoint->m_TaskType;
    }

    /// <summary>
    /// support convert DVD
    /// </summary>
    /// <returns></returns>
    public bool IsSupportConvertDVD()
    {
        // Support is read from whether the button is enabled, so whatever enables or disables that
        // button decides the answer.
        return m_pConvertDVDBtn.IsEnabled;
    }

    /// <summary>
    /// support convert avchd
    /// </summary>
    /// <returns></returns>
    public bool IsSupportConvertAVCHD()
    {
        return m_pConvertAVCHDBtn.IsEnabled;
    }

    /// <summary>
    /// Each step sits in the finally block of the one before, so an exception from any Dispose
    /// still lets the rest run. The order is the point list, the base class, the five label infos,
    /// then the five button infos. When bDisposing is false, only base.Dispose(false) runs.
    /// </summary>
    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing)
        {
            try
            {
                // Releases the list through CTaskTurntablePointList.Delete and clears the pointer,
                // so a repeated Dispose does not release it twice.
                DeleteTaskTurntablePointList();
            }
            finally
            {
                try
                {
                    base.Dispose(true);
                }
                finally
                {
                    try
                    {
                        m_convertAVCHDTextBlockInfo.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            m_convertFileTextBlockInfo.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                m_discUtilityTextBlockInfo.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    m_copyToGoTextBlockInfo.Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        m_convertDVDTextBlockInfo.Dispose();
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            m_convertAVCHDBtnInfo.Dispose();
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                m_convertFileBtnInfo.Dispose();
                                            }
                                            finally
                                            {
                                                try
                                                {
                                                    m_discUtilityBtnInfo.Dispose();
                                                }
                                                finally
                                                {
                                                    try
                                                    {
                                                        m_copyToGoBtnInfo.Dispose();
                                                    }
                                                    finally
                                                    {
                                                        m_convertDVDBtnInfo.Dispose();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
