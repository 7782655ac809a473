using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

internal unsafe partial class CTaskTurntableGrid
{
    /// <summary>
    /// The first part of each task's control names, by Task_Type ("ConvertDVD" gives
    /// "ConvertDVDBtn", "ConvertDVDText", "ConvertDVDBtnTranslateTransform", ...).
    /// </summary>
    static readonly string[] s_pTaskNames = { "ConvertDVD", "ConvertAVCHD", "ConvertFile", "DiscUtility", "CopyToGo" };

    /// <summary>
    /// The ten infos describe the five slots of the wheel, each named after the task that stands
    /// there first: slot 0 at the top, big and opaque, then 1..4 clockwise around the wheel,
    /// smaller and fainter the further back they are. Only the labels fade (their opacity is
    /// animated on the way); the buttons, whose opacity is not, stay opaque in every slot.
    /// </summary>
    public CTaskTurntableGrid(string pStrName) : base(pStrName, Module1.AfxGetResourceHandle())
    {
        m_convertDVDBtnInfo = NewBtnInfo(100, 0, 100);
        m_copyToGoBtnInfo = NewBtnInfo(212, 70, 64);
        m_discUtilityBtnInfo = NewBtnInfo(168, 150, 48);
        m_convertFileBtnInfo = NewBtnInfo(84, 150, 48);
        m_convertAVCHDBtnInfo = NewBtnInfo(24, 70, 64);
        m_convertDVDTextBlockInfo = NewTextBlockInfo(100, 102, 14, 1);
        m_copyToGoTextBlockInfo = NewTextBlockInfo(194, 136, 11, 0.75);
        m_discUtilityTextBlockInfo = NewTextBlockInfo(142, 200, 9, 0.5);
        m_convertFileTextBlockInfo = NewTextBlockInfo(58, 200, 9, 0.5);
        m_convertAVCHDTextBlockInfo = NewTextBlockInfo(6, 136, 11, 0.75);
        m_dAnimationDuration = 1.0;
    }

    static CButtonInfo NewBtnInfo(double dLeft, double dTop, double dSize)
    {
        CButtonInfo pInfo = new CButtonInfo();
        pInfo.m_width = dSize;
        pInfo.m_height = dSize;
        pInfo.m_opacity = 1;
        pInfo.m_ha = HorizontalAlignment.Left;
        pInfo.m_va = VerticalAlignment.Top;
        pInfo.m_margin = new Thickness(dLeft, dTop, 0, 0);
        return pInfo;
    }

    static CTextBlockInfo NewTextBlockInfo(double dLeft, double dTop, double dFontSize, double dOpacity)
    {
        CTextBlockInfo pInfo = new CTextBlockInfo();
        pInfo.m_dFondSize = dFontSize;
        pInfo.m_forground = (dOpacity == 1) ? Colors.Black : Colors.DimGray;
        pInfo.m_margin = new Thickness(dLeft, dTop, 0, 0);
        pInfo.m_dOpacity = dOpacity;
        return pInfo;
    }

    CButtonInfo GetSlotBtnInfo(int nSlot)
    {
        CButtonInfo[] pInfos = { m_convertDVDBtnInfo, m_copyToGoBtnInfo, m_discUtilityBtnInfo, m_convertFileBtnInfo, m_convertAVCHDBtnInfo };
        return pInfos[nSlot];
    }

    CTextBlockInfo GetSlotTextBlockInfo(int nSlot)
    {
        CTextBlockInfo[] pInfos = { m_convertDVDTextBlockInfo, m_copyToGoTextBlockInfo, m_discUtilityTextBlockInfo,
                                    m_convertFileTextBlockInfo, m_convertAVCHDTextBlockInfo };
        return pInfos[nSlot];
    }

    Point GetSlotCentre(int nSlot)
    {
        CButtonInfo pInfo = GetSlotBtnInfo(nSlot);
        return new Point(pInfo.m_margin.Left + pInfo.m_width / 2, pInfo.m_margin.Top + pInfo.m_height / 2);
    }

    /// <summary>The task's button, label (named from the string table) and transforms.</summary>
    void FindTaskControls(Task_Type eTask, out Button pBtn, out TextBlock pTextBlock,
                          out TranslateTransform pTranslateTransform, out ScaleTransform pScaleTransform)
    {
        string strName = s_pTaskNames[(int)eTask];
        pBtn = (Button)m_pGrid.FindName(strName + "Btn");
        pTextBlock = (TextBlock)m_pGrid.FindName(strName + "Text");
        pTextBlock.Text = LoadResString(1727 + (int)eTask);
        pTranslateTransform = (TranslateTransform)m_pGrid.FindName(strName + "BtnTranslateTransform");
        pScaleTransform = (ScaleTransform)m_pGrid.FindName(strName + "BtnScaleTransform");
    }

    /// <summary>
    /// Finds the buttons, labels and transforms, builds the point list (convert DVD on top) and
    /// lays each button and label at its slot. The wheel is built once, when first shown.
    /// </summary>
    protected void OnLoaded(object sender, RoutedEventArgs args)
    {
        if (null != m_pTaskTurntablePointList)
        {
            return;
        }
        FindTaskControls(Task_Type.Task_ConvertDVD, out m_pConvertDVDBtn, out m_pConvertDVDText,
                         out m_pConvertDVDBtnTranslateTransform, out m_pConvertDVDBtnScaleTransform);
        FindTaskControls(Task_Type.Task_ConvertAVCHD, out m_pConvertAVCHDBtn, out m_pConvertAVCHDText,
                         out m_pConvertAVCHDBtnTranslateTransform, out m_pConvertAVCHDBtnScaleTransform);
        FindTaskControls(Task_Type.Task_ConvertFile, out m_pConvertFileBtn, out m_pConvertFileText,
                         out m_pConvertFileBtnTranslateTransform, out m_pConvertFileBtnScaleTransform);
        FindTaskControls(Task_Type.Task_DiscUtility, out m_pDiscUtilityBtn, out m_pDiscUtilityText,
                         out m_pDiscUtilityBtnTranslateTransform, out m_pDiscUtilityBtnScaleTransform);
        FindTaskControls(Task_Type.Task_CopyToGo, out m_pCopyToGoBtn, out m_pCopyToGoText,
                         out m_pCopyToGoBtnTranslateTransform, out m_pCopyToGoBtnScaleTransform);
        m_pTaskTurntablePointList = CTaskTurntablePointList.Create();
        ExchangeButtonInfo();
    }

    /// <summary>
    /// Every button and label takes the layout of the slot its task holds now and drops what the
    /// last rotation's animations left on it, so the next rotation starts from that slot with its
    /// transforms at rest.
    /// </summary>
    void ExchangeButtonInfo()
    {
        for (int i = 0; i < m_pTaskTurntablePointList->Count(); i++)
        {
            Button pBtn;
            TextBlock pTextBlock;
            TranslateTransform pTranslateTransform;
            ScaleTransform pScaleTransform;
            FindTaskControls(m_pTaskTurntablePointList->GetPointInfo(i)->m_TaskType, out pBtn, out pTextBlock,
                             out pTranslateTransform, out pScaleTransform);
            pTranslateTransform.BeginAnimation(TranslateTransform.XProperty, null);
            pTranslateTransform.BeginAnimation(TranslateTransform.YProperty, null);
            pScaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, null);
            pScaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, null);
            pTextBlock.BeginAnimation(FrameworkElement.MarginProperty, null);
            pTextBlock.BeginAnimation(UIElement.OpacityProperty, null);
            pTextBlock.BeginAnimation(TextBlock.FontSizeProperty, null);

            SetBtnInfo(pBtn, pTextBlock, i);
            CTextBlockInfo pInfo = GetSlotTextBlockInfo(i);
            pTextBlock.Margin = pInfo.m_margin;
            pTextBlock.FontSize = pInfo.m_dFondSize;
            pTextBlock.Opacity = pInfo.m_dOpacity;
            pTextBlock.Foreground = new SolidColorBrush(pInfo.m_forground);
            pTextBlock.FontWeight = (i == 0) ? FontWeights.Bold : FontWeights.Normal;
        }
    }

    /// <summary>
    /// The move of the button at slot nIndex over nPath + 1 slots: a path through the centre of
    /// every slot it passes, as offsets from its own slot's centre; bX picks the X or Y of it.
    /// </summary>
    DoubleAnimationUsingPath GetDoubleAnimationUsingPath(int nPath, int nIndex, bool bX)
    {
        int nCount = m_pTaskTurntablePointList->Count();
        Point ptStart = GetSlotCentre(nIndex);
        PolyLineSegment pSegment = new PolyLineSegment();
        for (int i = 1; i <= nPath + 1; i++)
        {
            Point pt = GetSlotCentre((nIndex + i) % nCount);
            pSegment.Points.Add(new Point(pt.X - ptStart.X, pt.Y - ptStart.Y));
        }
        PathFigure pFigure = new PathFigure();
        pFigure.StartPoint = new Point(0, 0);
        pFigure.Segments.Add(pSegment);

        DoubleAnimationUsingPath pAnimation = new DoubleAnimationUsingPath();
        pAnimation.PathGeometry = new PathGeometry(new PathFigure[] { pFigure });
        pAnimation.Source = bX ? PathAnimationSource.X : PathAnimationSource.Y;
        return pAnimation;
    }

    /// <summary>
    /// The scale of a button moving over nPath + 1 slots to slot nIndex: at each slot it reaches,
    /// the size of that slot against the size of the slot it started from, so it ends at the
    /// target slot's size; bX picks width or height.
    /// </summary>
    DoubleAnimationUsingKeyFrames GetDoubleAnimationUsingKeyFrames(int nPath, int nIndex, bool bX)
    {
        int nCount = m_pTaskTurntablePointList->Count();
        int nHops = nPath + 1;
        CButtonInfo pStart = GetSlotBtnInfo((nIndex - nHops + nCount) % nCount);
        DoubleAnimationUsingKeyFrames pAnimation = new DoubleAnimationUsingKeyFrames();
        for (int i = 1; i <= nHops; i++)
        {
            CButtonInfo pSlot = GetSlotBtnInfo((nIndex - nHops + i + nCount) % nCount);
            double dScale = bX ? pSlot.m_width / pStart.m_width : pSlot.m_height / pStart.m_height;
            pAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(dScale, TimeSpan.FromSeconds(m_dAnimationDuration * i / nHops)));
        }
        return pAnimation;
    }
}
