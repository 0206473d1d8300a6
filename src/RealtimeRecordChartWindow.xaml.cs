/*
 * Shows the recorded history as a chart window. Each call to InitializeRecord rebuilds the chart
 * from the shared DataRecordQueue, one spline per value, with the y range stretched to fit.
 * Closing only hides the window, so the same instance can be filled and shown again.
 */
using DevExpress.Xpf.Charts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace LaserHeadMonitor
{
    /// <summary>
    /// RealtimeRecordChartWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RealtimeRecordChartWindow : Window
    {
        public RealtimeRecordChartWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plots the history recorded so far as the error chart's four series, x the 1-based
        /// sample number.
        /// </summary>
        public void InitializeRecord()
        {
            // Clearing first makes a repeated call replace the four series instead of adding four
            // more.
            diagram.Series.Clear();
            string[] names = { Properties.Resources.上保护镜温度, Properties.Resources.下保护镜温度, Properties.Resources.聚焦镜温度, Properties.Resources.切割气压 };
            Func<RecordData, double>[] values = { r => r.Record_UpTmp, r => r.Record_DownTmp, r => r.Record_FcsTmp, r => r.Record_CutPreTmp };
            List<RecordData> list = CommunicationData.Source.DataRecordQueue.ListRecord;
            // Both bounds start at 0, so the y range always includes 0: values from 20 to 35 give
            // 0 to 35, and no records at all give 0 to 0.
            double min = 0, max = 0;
            for (int s = 0; s < names.Length; s++)
            {
                SplineSeries2D series = new SplineSeries2D { DisplayName = names[s] };
                for (int i = 0; i < list.Count; i++)
                {
                    double value = values[s](list[i]);
                    series.AddPoint(i + 1, value);
                    min = Math.Min(min, value);
                    max = Math.Max(max, value);
                }
                diagram.Series.Add(series);
            }
            VisualRange.MinValue = min;
            VisualRange.MaxValue = max;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Monitor shows this same instance again.
            this.Hide();
            // Cancelling keeps the window alive; WPF throws if a window that really closed is
            // shown again.
            e.Cancel = true;
        }
    }
}
