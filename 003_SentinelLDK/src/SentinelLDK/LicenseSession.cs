using System;
using Aladdin.HASP;

namespace SentinelLDK
{
    // Summary:
    //      Data object containing the license properties retrieved from the license manager.
    //      本オブジェクトは License managerから取得したライセンスのプロパティを含むデータ。
    public class LicenseData
    {
        /// <summary>
        /// Feature object containing the feature ID and the status.
        /// </summary>
        /// <summary>
        /// 本オブジェクトは機能IDとステータスを保持する。
        /// </summary>
        public FeatureProperties Feature { get; set; }

        /// <summary>
        /// License object containing the license properties retrieved from the license manager.
        /// </summary>
        /// <summary>
        /// 本オブジェクトはlicense managerから取得したライセンス情報を保持する。
        /// </summary>
        public LicenseProperties License { get; set; }

        /// <summary>
        /// HASP object containing the hasp/dongle properties.
        /// </summary>
        /// <summary>
        /// dongle情報を含むHASPオブジェクト
        /// </summary>
        public HaspProperties Hasp { get; set; }
    }


    /// <summary>
    /// A license session object used to make a connection with the dongle in order to retrieve the key properties, license properties from the license manager and read the contents of the dongle/hasp for application-level educational rights validation.
    /// </summary>
    public class LicenseSession : IDisposable
    {
        /// <summary>
        /// HASP object.
        /// </summary>
        /// <summary>
        /// HASPオブジェクト
        /// </summary>
        private Hasp hasp;

        /// <summary>
        /// The HASP feature object.
        /// </summary>
        /// <summary>
        /// HASP featureオブジェクト
        /// </summary>
        public HaspFeature Feature { get; set; }


        /// <summary>
        /// Scope object.
        /// </summary>
        /// <summary>
        /// scopeのオブジェクト
        /// </summary>
        private LicenseScope currentScope;

        #region properties
        /// <summary>
        /// The login status of the HASP object.
        /// </summary>
        public bool LoggedIn { get; set; }

        /// <summary>
        /// The hasp id.
        /// </summary>
        /// <summary>
        /// hasp id
        /// </summary>
        public string KeyId { get; set; }

        /// <summary>
        /// The license properties.
        /// </summary>
        public LicenseProperties License { get; set; }

        /// <summary>
        /// The hasp key properties.
        /// </summary>
        public HaspProperties Key { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the LicenseSession class.
        /// </summary>
        /// <remarks>
        /// Used when a session is needed for the dongle/HASP key during a product key activation and then retrieving information from the license manager.
        /// Upon logging in, all operations performed by the HASP object will be done online using the hasp/dongle and the license manager, hasplms or sntl_admin_api.
        /// IMPORTANT: Failing to call the Dispose method will cause the program to crash after the garbage collector has been executed.
        /// </remarks>
        public LicenseSession(VendorFeature vendorFeature)
        {
            // Creates the Hasp object here, but no connection is made until Login is called.
            Feature = HaspFeature.FromFeature(vendorFeature.Id);
            hasp = new Hasp(Feature);
            this.LoggedIn = false;
            KeyId = string.Empty;
        }

        /// <summary>
        /// The finalizer logs out so that a session that was never disposed still releases its
        /// handle. Dispose does not suppress finalization.
        /// </summary>
        ~LicenseSession()
        {
            this.Logout();
        }

        /// <summary>
        /// Attempts to login the session to retrieve the hasp ID, license properties and hasp key properties.
        /// </summary>
        /// <param name="scope">The LicenseScope object.</param>
        /// <returns>The status of the operation as a HaspStatus.</returns>
        /// <example>
        /// <code>
        /// using(LicenseSession session = new LicenseSession(vendorFeatureId))
        /// {
        ///     if(session.Login(new LicenseScopeDefault()) == HaspStatus.StatusOk)
        ///     {
        ///         string hasp_id = session.KeyId;
        ///     }
        /// }
        /// </code>
        /// </example>
        public HaspStatus Login(LicenseScope scope)
        {
            currentScope = scope;
            // The scope is stored before login so that the later licence lookup uses the same
            // scope.
            HaspStatus status = hasp.Login(VendorCode.Code, this.currentScope.Scope);
            if (status == HaspStatus.StatusOk)
            {
                string xmlOutData = null;
                status = hasp.GetSessionInfo(Hasp.KeyInfo, ref xmlOutData);
                if (status == HaspStatus.StatusOk)
                {
                    // LoggedIn becomes true only when the session info can also be read, even
                    // though the Hasp login itself has already succeeded.
                    this.KeyId = HaspExtension.GetHaspId(xmlOutData);
                    this.LoggedIn = true;
                }

                // If GetLicenses fails, License and Key stay null even when login succeeded.
                List<LicenseData> lic = HaspExtension.GetLicenses(currentScope);
                if (lic != null)
                {
                    for (int i = 0; i < lic.Count; i++)
                    {
                        LicenseData l = lic[i];
                        // When more than one entry matches, the last match wins.
                        if (l.Hasp.Id == this.KeyId && HaspFeature.FromFeature(l.Feature.Id) == this.hasp.Feature)
                        {
                            this.License = l.License;
                            this.Key = l.Hasp;
                        }
                    }
                }

            }

            return status;
        }

        /// <summary>
        /// Retrieves the HASP FILE via the HASP Read File API provided by the Sentinel LDK SDK client library as a ReadOnlyMemory object.
        /// </summary>
        /// <returns>The ReadOnlyMemory object containing the HASP FILE contents.</returns>
        public ReadOnlyMemory? GetReadOnlyMemory()
        {
            if (hasp.IsLoggedIn())
            {
                HaspFile file = new HaspFile(HaspFileId.ReadOnly, hasp);
                int size = 0;
                // Data is allocated at the size the key reports, so reading always starts at
                // offset 0 and covers the whole file.
                if (file.FileSize(ref size) == HaspStatus.StatusOk)
                {
                    ReadOnlyMemory readOnlyMemory = new ReadOnlyMemory
                    {
                        Size = size,
                        Data = new byte[size]
                    };
                    if (file.Read(readOnlyMemory.Data, 0, readOnlyMemory.Size) == HaspStatus.StatusOk)
                    {
                        return readOnlyMemory;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Closes the libhasp_windows_x64_sntl.dll handle and IPHasp64.dll automatically upon logging out.
        /// </summary>
        public void Logout()
        {
            // When login succeeded but reading the session info failed, LoggedIn is false and
            // hasp.Logout is not called.
            if (LoggedIn)
            {
                hasp.Logout();
                this.LoggedIn = false;
            }
        }

        /// <summary>
        /// Call the Dispose method to release any resources or handles in use.
        /// </summary>
        public void Dispose()
        {
            this.Logout();
        }
    }

}
