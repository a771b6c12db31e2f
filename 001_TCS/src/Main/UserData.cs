/*
 * Groups file helpers used by the forms. ReadConfig scans a config file for two flag lines.
 * SaveListViewToCSv and GetCSVToListView write and read a ListView as comma-terminated lines.
 * bindAllFiles lists a folder's file names in a ComboBox, and Delete removes a file or a folder.
 * Instance creates one shared object on first use, though SetPoint makes its own with new.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Main {
    /// <summary>
    /// 用户数据类
    /// </summary>
    public class UserData {
        public static UserData userData;
        public static UserData Instance()
        {
            if (userData == null)
            {
                userData = new UserData();
            }
            return userData;
        }
        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <returns></returns>
        public bool[] ReadConfig()
        {
            bool[] conf = new bool[2];
            // The path is built from Environment.CurrentDirectory, so it depends on the working
            // directory at the time of the call.
            string configPath = Environment.CurrentDirectory + "\\UserData\\Config\\config.txt";
            if (System.IO.File.Exists(configPath))
            {
                using (StreamReader reader = new StreamReader(configPath, System.Text.Encoding.Default))
                {
                    string str;
                    // Lines are compared exactly: 0 sets conf[0] and Chinese sets conf[1]. Other
                    // lines, or a missing file, leave the flags false, and a line with spaces
                    // around a word does not match.
                    while ((str = reader.ReadLine()) != null)
                    {
                        if (str == "0")
                        {
                            conf[0] = true;
                        }
                        if (str == "Chinese")
                        {
                            conf[1] = true;
                        }
                    }
                }
            }
            return conf;
        }

        #region 保存列表到CSV
        public void SaveListViewToCSv(string path, ListView listView)
        {
            if (listView.Items.Count == 0)
                return;
            try
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
                // A missing folder is created; otherwise any old file is deleted. Either way the
                // append writer then starts from an empty file.
                if (!fileInfo.Directory.Exists)
                {
                    fileInfo.Directory.Create();
                }
                else
                {
                    fileInfo.Delete(); //删除文件后在创建 这样保证里面只有一次列表数据
                }
                using (System.IO.StreamWriter sw = new StreamWriter(path, true))
                {
                    for (int j = 0; j < listView.Items.Count; j++)
                    {
                        string tempStr = "";
                        // Each cell is followed by a comma, so cells a, b and c become the line
                        // a,b,c, with a trailing comma that GetCSVToListView strips.
                        for (int i = 0; i < listView.Columns.Count; i++)
                        {
                            string ss = listView.Items[j].SubItems[i].Text;
                            tempStr += ss;
                            tempStr += ",";
                        }
                        sw.WriteLine(tempStr);
                    }
                    sw.Close();
                }
            }
            catch (Exception)
            {
                // The caller is told: a list that could not be written is not saved.
                throw;
            }
        }
        #endregion
        #region 读取CSV到列表   
        public void GetCSVToListView(string path, ListView listView)
        {
            using (StreamReader sr = new StreamReader(path, System.Text.Encoding.Default))
            {
                string[] lines = System.IO.File.ReadAllLines(path);

                foreach (string line in lines)
                {
                    // Cuts from the last comma onward, so a,b,c, becomes a,b,c. A line with no
                    // comma makes LastIndexOf return -1, and Remove throws.
                    string nline = line.Remove(line.LastIndexOf(','));
                    string[] cells = nline.Split(',');
                    ListViewItem lvi = new ListViewItem();
                    // Starts at 1, so cells[0] is dropped. A new ListViewItem already holds one
                    // empty subitem, so a,b,c gives the row empty, b, c.
                    for (int i = 1; i < cells.Length; i++)
                    {
                        lvi.SubItems.Add(cells[i]);
                    }
                    listView.Items.Add(lvi);
                }
                sr.Close();
            }
        }
        #endregion
        #region 绑定文件
        public static void bindAllFiles(string path, ComboBox comboxlist)
        {

            List<string> mlist = new List<string>();
            DirectoryInfo dir = new DirectoryInfo(path);

            foreach (FileInfo file in dir.GetFiles("*.*", System.IO.SearchOption.TopDirectoryOnly))
            {
                // Only an upper-case .CSV is removed. Run1.CSV is listed as Run1, while run2.csv
                // stays run2.csv.
                mlist.Add(file.Name.Replace(".CSV", ""));
            }
            //绑定到下拉框中
            comboxlist.DataSource = mlist;
            // Leaves nothing selected after binding.
            comboxlist.SelectedIndex = -1;

        }
        #endregion
        #region 删除路径下的文件或文件夹
        public void Delete(string path)
        {
            if (System.IO.File.Exists(path) || Directory.Exists(path))
            {
                // The attributes decide: a folder is removed with everything inside it, anything
                // else is deleted as a file.
                if ((System.IO.File.GetAttributes(path) & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory)
                    Directory.Delete(path, true);
                else
                    System.IO.File.Delete(path);
            }
            System.IO.File.Delete(path);
        }
        #endregion
    }
}
