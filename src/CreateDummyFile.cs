/*
 * Fills a directory with dummy_N.dat files of a fixed size, numbering them after the highest
 * number already there. Run scans the folder, then writes files one at a time, checking the Cancel
 * flag before each one, and raises Finish once at the end, whether it finished or was cancelled.
 */
using System;
using System.IO;

namespace HwStressUtility
{
    /// <summary>
    /// ダミーファイルを作成する
    /// </summary>
    class CreateDummyFile
    {
        /// <summary>
        /// 処理完了通知イベント
        /// </summary>
        public event EventHandler Finish;

        string _destDirectoryPath;
        int _fileSizeMB;
        int _fileCount;
        /// <summary>
        /// Only checked between files, so a file that has been started is always finished before
        /// the loop stops.
        /// </summary>
        bool _cancel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CreateDummyFile(string destDirectoryPath, int fileSizeMB, int fileCount)
        {
            _destDirectoryPath = destDirectoryPath;
            _fileSizeMB = fileSizeMB;
            _fileCount = fileCount;
            _cancel = false;
        }

        public bool Cancel
        {
            set { _cancel = value; }
            get { return _cancel; }
        }

        /// <summary>
        /// 実行
        /// </summary>
        public void Run()
        {
            //
            // 最大の番号の算出
            //
            int maxNum = 0;
            string[] files = Directory.GetFiles(_destDirectoryPath, "*.dat");
            foreach (var file in files)
            {
                var name = Path.GetFileNameWithoutExtension(file);
                // After the prefix is removed, names that don't parse as integers, such as
                // "backup", are skipped.
                name = name.Replace("dummy_", string.Empty);

                int num;
                if (int.TryParse(name, out num))
                {
                    if (num > maxNum) maxNum = num;
                }
            }
            // With no numbered files, maxNum stays 0 and numbering starts at 1; with dummy_3 and
            // dummy_7 present, new files start at 8.
            maxNum++;

            //
            // ファイル作成
            //
            for (int i = 0; i < _fileCount; i++)
            {
                if (_cancel) break;

                int num = maxNum + i;
                string filePath = Path.Combine(_destDirectoryPath, "dummy_" + num.ToString() + ".dat");

                // FileMode.Create overwrites any existing file with the same name, and it leaves
                // an empty file behind if the seek fails.
                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                {
                    try
                    {
                        // Seeking to size*1 MiB - 1 and writing one zero byte makes each file
                        // exactly size*1 MiB long, e.g. 10 gives 10485760. Any failure here (size 0
                        // seeks before the start) is swallowed and the loop moves on.
                        fs.Seek(1024L * 1024 * _fileSizeMB - 1, SeekOrigin.Begin);
                        fs.WriteByte(0);
                    }
                    catch { }
                }
            }
            // This event is also raised after a cancel, so a listener has to read Cancel to tell
            // the two cases apart.
            Finished(EventArgs.Empty);
        }

        protected virtual void Finished(EventArgs e)
        {
            if (Finish != null)
            {
                Finish(this, e);
            }
        }
    }
}
