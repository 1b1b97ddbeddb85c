/*
 * Takes one snapshot of the local license manager's licenses at construction and answers feature
 * lookups from it without refreshing it. RemoveLicenseByFeature uses that snapshot to decide which
 * installed .v2c files under the vendor's folder to rename out of the way. RestartHaspService
 * stops and then starts the hasplms service.
 */
using System;
using Aladdin.HASP;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;

namespace SentinelLDK
{
    /// <summary>
    /// An object used to cache license information retrieved from the license manager in order to make quicker decisions when making a connection session with the dongle.
    /// </summary>
    public class LicenseCache
    {
        private LicenseScope scope;
        private int vendorId;


        public List<LicenseData> Licenses { get; set; }

        public LicenseCache(int vendorID)
        {
            scope = new LicenseScopeLocal();
            vendorId = vendorID;

            // This is null when the query to the license manager fails, and the lookup methods
            // then return null or zero.
            Licenses = HaspExtension.GetLicenses(scope);
        }

        public List<LicenseData> GetLicensesByFeature(int featureId)
        {
            if (this.Licenses == null)
            {
                return null;
            }
            // Returns an empty list when no cached license has this feature ID.
            return this.Licenses.Where(x => x.Feature.Id == featureId).ToList();
        }

        /// <summary>
        /// 機能IDを指定して指定IDの.v2cファイルを.v2c_にrenameする。
        /// </summary>
        /// <param name="featureId">機能ID</param>
        /// <returns>rename件数</returns>
        public int RemoveLicenseByFeature(int featureId)
        {
            if (this.Licenses == null)
            {
                return 0;
            }
            // The vendor ID becomes a subfolder of the fixed install directory. EnumerateFiles
            // throws if that folder does not exist.
            string path = Path.Combine(haspCachePath, $"{vendorId}");
            string ext = ".v2c";
            string next = ".v2c_";
            int count = 0;
            var KeyIdFiles = from x in Directory.EnumerateFiles(path)
                             where Path.GetExtension(x).ToLower() == ext
                             select x;
            foreach (var i in KeyIdFiles)
            {
                string keyId = string.Empty;
                // The key ID is the part of the file name before the first underscore, so
                // 12345_abc.v2c gives 12345.
                var temp = Path.GetFileNameWithoutExtension(i).Split('_');
                if (temp != null && temp.Count() > 0) //KeyID_xxxxxの形式になっているファイルからKeyIDのみ取り出す。
                {
                    keyId = temp[0];
                }

                // A file is renamed only when the snapshot holds a license with both this key ID
                // and this feature ID.
                var lic = Licenses.Find(x => x.Hasp.Id == keyId && x.Feature.Id == featureId); //指定ライセンスが登録しソフトのライセンスに登録されているかの確認
                if (lic != null)
                {
                    File.Move(i, i.Replace(ext, next)); //指定のライセンスをrename
                    count++;
                }
            }
            return count;
        }

        static string haspCachePath = @"C:\Program Files (x86)\Common Files\SafeNet Sentinel\Sentinel LDK\installed";

        /// <summary>
        /// サービスhasplmsを再起動する。
        /// </summary>
        public static void RestartHaspService()
        {
            Process p;
            p = Process.Start(new ProcessStartInfo
            { FileName = "net", Arguments = "stop hasplms", WindowStyle = ProcessWindowStyle.Hidden });
            // The code waits for the stop command to finish before starting the service, so the
            // two commands do not overlap.
            p.WaitForExit();
            p = Process.Start(new ProcessStartInfo
            { FileName = "net", Arguments = "start hasplms", WindowStyle = ProcessWindowStyle.Hidden });
            p.WaitForExit();
        }
    }
}
