/*
 * Downloads a URL into a local file on the UI thread and reports progress through a progress bar,
 * a text control and the downLoadState text box. When asked, it resumes from the end of an
 * existing partial file with an HTTP Range request. After each 1024-byte chunk it calls
 * Application.DoEvents, which lets a caller set blCancelDownLoad while the download runs.
 * downLoadState.Text is "-1" while running, "0" after an exception, "1" when complete and "2" when
 * cancelled, and downLoadError holds the exception text. haveDownLoadFileSize persists between
 * calls and is compared with the new length before it is refreshed from the file.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.IO;

/// <summary>
///DownLoadFile 的摘要说明
/// </summary>
public class DownLoadFile
{
    //下载是否取消，默认为未取消状态
    public bool blCancelDownLoad = false;
    //下载错误信息
    public string downLoadError = "";
    //进度条进度
    private long progressBarValue = 0;
    //已下载的文件大小
    private long haveDownLoadFileSize = 0;

    /// <summary>
    /// Holds the status code in its Text; this class creates it but never places it on a form, so
    /// callers read it directly.
    /// </summary>
    public TextBox downLoadState = new TextBox();

    /// <summary>
    /// 下载和显示方法
    /// </summary>
    /// <param name="strUrl">下载地址</param>
    /// <param name="strFileName">保存文件位置</param>
    /// <param name="lbSchedule">下载进度件显示</param>
    /// <param name="progressBar">下载进度条</param>
    /// <param name="FileLength">文件总大小</param>
    /// <param name="blBreakPointDownLoad">是否断点下载,文件较小时为false</param>
    public void downloadFileMethod(string strUrl, string strFileName, Control lbSchedule, ProgressBar progressBar, long FileLength, bool blBreakPointDownLoad)
    {
        // Reset on each call so the byte count starts fresh; further down it is seeded with the
        // bytes already on disk.
        progressBarValue = 0;
        downLoadError = "";
        downLoadState.Text = "-1";
        int byteRead = 0;
        FileStream fileStream = null;
        HttpWebResponse httpResp = null;
        try
        {
            HttpWebRequest httpReq = null;
            //当文件大小为0时，取消断点下载，否则由于无法获取的文件大小而无法继续下载
            if (blBreakPointDownLoad == true && FileLength == 0)
            {
                blBreakPointDownLoad = false;
            }
            // With no known length, a request is sent only to read ContentLength, which is -1 when
            // the server sends none. That response is reused for the body further down because
            // httpReq then stays non-null.
            if (FileLength == 0 && blBreakPointDownLoad == false)
            {
                httpReq = (HttpWebRequest)HttpWebRequest.Create(strUrl);
                httpResp = (HttpWebResponse)httpReq.GetResponse();
                FileLength = httpResp.ContentLength;
            }
            //判定的文件是否未下载过
            if (File.Exists(strFileName))
            {
                GC.Collect();
                // OpenWrite keeps the existing bytes and starts at position 0, so seeking by the
                // file length from Current lands at the end for resuming.
                fileStream = File.OpenWrite(strFileName);
                //判定下载文件时是否需要断点下载
                if (blBreakPointDownLoad == true)
                {
                    //将文件写入的小标移动到文件的结尾处
                    fileStream.Seek(fileStream.Length, SeekOrigin.Current);
                }
                //判定是否为新下载文件，还是重新下载
                if (haveDownLoadFileSize != FileLength && blBreakPointDownLoad == false)
                {
                    // Not resuming, and the size kept from the previous call differs from the
                    // target: the old file is closed, deleted and recreated empty. A failed delete
                    // ends the call with state "0".
                    try
                    {
                        fileStream.Close();
                        GC.Collect();
                        File.Delete(strFileName);
                    }
                    catch (Exception ex)
                    {
                        //下载出现异常
                        downLoadError = ex.ToString();
                        downLoadState.Text = "0";
                        return;
                    }
                    GC.Collect();
                    //等待100毫秒，方式文件处于使用状态
                    System.Threading.Thread.Sleep(100);
                    //文件不存在，保存到文件中
                    fileStream = new FileStream(strFileName, FileMode.Create);
                }
            }
            else
            {
                GC.Collect();
                //文件不存在，保存到文件中
                fileStream = new FileStream(strFileName, FileMode.Create);
            }
            // From here on this is the real file length, for example 3000 for a partial file or 0
            // for a new one. The bar maximum clamps the length to 0..int.MaxValue, so an unknown
            // length of -1 gives a maximum of 0.
            haveDownLoadFileSize = fileStream.Length;
            //设置进度条整体显示长度
            progressBar.Maximum = (int)Math.Min(Math.Max(FileLength, 0), int.MaxValue);
            //设置进度条已下载进度
            progressBar.Value = (int)Math.Min(haveDownLoadFileSize, progressBar.Maximum);
            //显示进度
            lbSchedule.Text = string.Format("{0}/{1}",
                ((Convert.ToDouble(haveDownLoadFileSize) / 1024 / 1024).ToString("F2") + "MB"),
                ((Convert.ToDouble(FileLength) / 1024 / 1024).ToString("F2") + "MB"));
            //刷新屏幕显示
            Application.DoEvents();

            // An existing file that already matches the expected length counts as done without any
            // request, while an empty file never does.
            if (haveDownLoadFileSize > 0 && haveDownLoadFileSize == FileLength)
            {
                downLoadState.Text = "1";
                fileStream.Close();
                GC.Collect();
                return;
            }
            if (httpReq == null)
            {
                httpReq = (HttpWebRequest)HttpWebRequest.Create(strUrl);
                if (blBreakPointDownLoad == true)
                {
                    // Requests bytes from the current file length onward, e.g. "bytes=3000-" for a
                    // 3000-byte partial file.
                    httpReq.AddRange(haveDownLoadFileSize);
                }
                httpResp = (HttpWebResponse)httpReq.GetResponse();
                //服务器未按断点返回部分内容时，从头重新下载
                if (blBreakPointDownLoad == true && httpResp.StatusCode != HttpStatusCode.PartialContent)
                {
                    // A non-206 reply carries the whole file, so the partial file is emptied and
                    // the count is reset. This runs before progressBarValue is seeded, so progress
                    // restarts from 0.
                    fileStream.SetLength(0);
                    haveDownLoadFileSize = 0;
                }
            }
            Stream resStream = httpResp.GetResponseStream();
            byte[] bArr = new byte[1024];
            // Seeded only when nothing has been counted yet, adding the bytes already on disk so
            // the bar continues from the resume point.
            if (progressBarValue <= 0)
                progressBarValue += haveDownLoadFileSize;
            while ((byteRead = resStream.Read(bArr, 0, 1024)) > 0)
            {
                // Checked before each write, so the chunk that was just read when cancellation is
                // noticed is not written.
                if (blCancelDownLoad == true)
                {
                    downLoadState.Text = "2";
                    break;
                }

                fileStream.Write(bArr, 0, byteRead);
                progressBarValue += byteRead;

                // Clamped because ProgressBar.Value throws outside 0..Maximum, for example when
                // the length is unknown and Maximum is 0.
                progressBar.Value = (int)Math.Min(progressBarValue, progressBar.Maximum);
                lbSchedule.Text = (Convert.ToDouble(progressBarValue) / 1024 / 1024).ToString("F2") + "MB" + "/" +
                                  (Convert.ToDouble(FileLength) / 1024 / 1024).ToString("F2") + "MB";

                // Lets the UI repaint and handle clicks, which is the only way a cancel handler
                // can set blCancelDownLoad during this loop.
                Application.DoEvents();
            }
            fileStream.Flush();
            fileStream.Close();
            resStream.Close();
            httpReq.Abort();
            httpResp.Close();
            GC.Collect();
            //文件大小未知时，读到结尾即下载完成
            if (progressBarValue == FileLength || (FileLength < 0 && blCancelDownLoad == false))
            {
                // Complete when the count equals the known length, or, for an unknown length of
                // -1, when the stream ended without a cancel. A short count leaves the state at
                // "-1".
                downLoadState.Text = "1";
            }
            GC.Collect();
        }
        catch (Exception ex)
        {
            // Releases the file and the response so the file is not left open, then reports the
            // exception text with state "0".
            if (fileStream != null)
            {
                fileStream.Close();
            }
            if (httpResp != null)
            {
                httpResp.Close();
            }
            downLoadError = ex.ToString();
            downLoadState.Text = "0";
        }
    }
}
