// Stand-in for the licence library's licence class and its licence server, which cannot be had
// here. It always refuses: no code is ever valid, nothing is stored, no evaluation is granted.
namespace LogicNP.CryptoLicensing
{
    using System;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;

    public class CryptoLicense : IDisposable
    {
        private string licenseCode = string.Empty;

        /// <summary> The licence code; any code set is checked and refused. </summary>
        public string LicenseCode
        {
            get { return licenseCode; }
            set
            {
                licenseCode = value ?? string.Empty;
                Status = LicenseStatus.InValid;
            }
        }

        public LicenseStatus Status { get; private set; }

        /// <summary> The licence's serial number; a refused licence has none. </summary>
        public long ID
        {
            get { return 0; }
        }

        public int RemainingUsageDays
        {
            get { return 0; }
        }

        public bool IsEvaluationLicense()
        {
            return false;
        }

        public bool IsEvaluationExpired()
        {
            return false;
        }

        /// <summary> Lets a subclass set up the request sent to the licence server. </summary>
        public virtual void InitWebRequest(HttpWebRequest request)
        {
        }

        /// <summary> Loads the stored licence; no licence is ever stored. </summary>
        public bool Load()
        {
            Status = LicenseStatus.NotValidated;
            return false;
        }

        /// <summary> Removes the stored licence. </summary>
        public bool Remove()
        {
            licenseCode = string.Empty;
            Status = LicenseStatus.NotValidated;
            return true;
        }

        /// <summary> A code that identifies this machine, made from its name and user. </summary>
        public string GetLocalMachineCodeAsString()
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName));
                return Convert.ToBase64String(hash, 0, 12);
            }
        }

        public string GetAllStatusExceptionsAsString()
        {
            return Status == LicenseStatus.NotValidated
                ? "No licence is installed."
                : "The licence code was refused by the licence server.";
        }

        public void Dispose()
        {
        }
    }
}
