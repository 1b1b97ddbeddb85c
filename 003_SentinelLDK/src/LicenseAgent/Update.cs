/*
 * Applies an update file from disk. After the license manager service check, the file text is
 * passed to Hasp.Update, and the returned status decides Success, with its name as Error on
 * failure.
 */
using Aladdin.HASP;
using SentinelLDK;

namespace LicenseAgent
{
    class Update : Operation
    {
        public string V2CFile { get; set; }
        public override OperationResult Execute()
        {
            OperationResult operationResult = new OperationResult();
            operationResult.Input = new Dictionary<string, object> { { "V2CFile", V2CFile } };
            if (!IsSystemReady())
            {
                operationResult.Success = false;
                operationResult.Error = "System is not ready.";

                return operationResult;
            }

            // A missing path is reported with the path in Error. No path sets ErrorCode, so it
            // stays 0.
            if (File.Exists(V2CFile))
            {
                string strV2CP = File.ReadAllText(V2CFile);
                string retInfo = null;
                HaspStatus updateStatus = Hasp.Update(strV2CP, ref retInfo);
                operationResult.Success = updateStatus == HaspStatus.StatusOk;
                if (updateStatus == HaspStatus.StatusOk)
                {
                    operationResult.Success = true;
                }
                else
                {
                    operationResult.Success = false;
                    operationResult.Error = updateStatus.ToString();
                }
            }
            else
            {
                operationResult.Success = false;
                operationResult.Error = V2CFile + " does not exist.";
            }

            return operationResult;
        }
    }
}
