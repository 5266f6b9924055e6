/*
 * Extends a validator so a key can also look up an associated object.
 */
namespace Common.Tools.LicenseValidation {
	public interface IValidatorWithMapping: IValidator {
		object GetMappedObject(string key);
	}
}
