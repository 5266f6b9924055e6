using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace Common.Tools {
	/// <summary> Calculates Computer ID in GUID format </summary>
	public static class ComputerHashCalculator {
		/// <summary> Calcauletes MD5 hash on the input and formats as GUID </summary>
		public static Guid CalculateMd5Hash(string input) {
			// MD5 always yields 16 bytes, the exact length the Guid constructor requires, so equal
			// input always gives the same ID.
			var md5 = MD5.Create();
			var inputBytes = Encoding.ASCII.GetBytes(input);
			var hash = md5.ComputeHash(inputBytes);
			Array.Resize<byte>(ref hash, 16);
			return new Guid(hash);
		}

		/// <summary> Get ID for this machine </summary>
		public static Guid? GetHash() {
			// Only the first returned product is used; no rows gives null.
			var searcher = new ManagementObjectSearcher("select * from Win32_ComputerSystemProduct");
			foreach (ManagementObject obj in searcher.Get()) {
				Guid? result = null;
				try {
					String uuid = obj.Properties["UUID"].Value.ToString();
					String vendor = obj.Properties["Vendor"].Value.ToString();
					// UUID and vendor are joined by a space before hashing.
					result = CalculateMd5Hash($"{uuid} {vendor}");
				} catch (ManagementException ex) when (ex.ErrorCode == ManagementStatus.NotFound || ex.ErrorCode == ManagementStatus.AccessDenied) {
					// abort
				}
				return result;
			}
			return null;
		}

	}
}
