/*
 * Displays saved record files as a chart. Opening the drop-down lists every file under
 * RecordQueue.Directory, including its subfolders. Import reads the chosen file through
 * RecordQueue.ReadXMLFile and plots four spline series, one per measured field of each record,
 * against the record's 1-based position. Every plotted value goes through AddPoint, which widens
 * the shared VisualRange so the axis fits the data. Closing only hides the window, so the same
 * instance and its chart persist.
 */
using DevExpress.Xpf.Charts;
using LaserHeadMonitor.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace LaserHeadMonitor
{
    /// <summary>
    /// ErrorRecordChartWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorRecordChartWindow : Window
    {
        public ErrorRecordChartWindow()
        {
            InitializeComponent();
        }

        #region 自适应坐标轴范围
        double VisualRangeMax
        {
            get => Convert.ToDouble(VisualRange.MaxValue);
            set => VisualRange.MaxValue = value;
        }
        double VisualRangeMin
        {
            get => Convert.ToDouble(VisualRange.MinValue);
            set => VisualRange.MinValue = value;
        }
        #endregion

        private void box_Files_DropDownOpened(object sender, EventArgs e)
        {
            var dir = new DirectoryInfo(RecordQueue.Directory);
            // The list is rebuilt each time the drop-down opens, so files written since the last
            // look appear.
            var files = dir.GetFiles(".", SearchOption.AllDirectories);
            box_Files.ItemsSource = files;
            if (files.Length == 0)
            {
                label_NoFile.Visibility = Visibility.Visible;
            }
            else
            {
                label_NoFile.Visibility = Visibility.Hidden;
            }
        }

        private void btn_Import_Click(object sender, RoutedEventArgs e)
        {
            if (box_Files.SelectedItem != null)
            {
                // The full path keeps a file's subfolder.
                var path = ((FileInfo)box_Files.SelectedItem).FullName;
                try
                {
                    var recordQueue = new RecordQueue();
                    recordQueue.QueueForFile = recordQueue.ReadXMLFile(path);
                    // Returning here, before Series.Clear, leaves the previous plot on screen when
                    // the file yields no queue.
                    if (recordQueue.QueueForFile == null) return;
                    
                    diagram.Series.Clear();
                    // Each import starts the range afresh, as the first one does.
                    VisualRange.MinValue = null;
                    VisualRange.MaxValue = null;
                    var time = recordQueue.QueueForFile.Time;
                    SplineSeries2D series1 = new SplineSeries2D { DisplayName = Properties.Resources.上保护镜温度 + time };
                    SplineSeries2D series2 = new SplineSeries2D { DisplayName = Properties.Resources.下保护镜温度 + time };
                    SplineSeries2D series3 = new SplineSeries2D { DisplayName = Properties.Resources.聚焦镜温度 + time };
                    SplineSeries2D series4 = new SplineSeries2D { DisplayName = Properties.Resources.切割气压 + time };
                    List<RecordData> list = recordQueue.QueueForFile.ListRecord;
                    // Passing i + 1 puts the first record at point 1 on the X axis.
                    for (int i = 0; i < list.Count; i++)
                    {
                        AddPoint(series1, i + 1, list[i].Record_UpTmp);
                        AddPoint(series2, i + 1, list[i].Record_DownTmp);
                        AddPoint(series3, i + 1, list[i].Record_FcsTmp);
                        AddPoint(series4, i + 1, list[i].Record_CutPreTmp);
                    }
                    diagram.Series.Add(series1);
                    diagram.Series.Add(series2);
                    diagram.Series.Add(series3);
                    diagram.Series.Add(series4);
                }
                catch (Exception ex)
                {
                    // Failures are only logged; an exception thrown inside the loop comes after
                    // Series.Clear, so the chart is left empty.
                    LogHelper.Error(ex.Message);
                }
            }
        }
        private void AddPoint(SplineSeries2D splineSeries2D, int arguement, double value)
        {
            splineSeries2D.AddPoint(arguement, value);
            // The range only widens while one file is imported; Import resets it for each file.
            if (value > VisualRangeMax) VisualRangeMax = value;
            if (value < VisualRangeMin) VisualRangeMin = value;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            this.Hide();
            // Cancelling the close keeps the window object alive for reuse.
            e.Cancel = true;
        }
    }

}
