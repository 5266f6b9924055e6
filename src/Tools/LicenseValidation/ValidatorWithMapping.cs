/*
 * Checks a key against several validators, each paired with an object, and returns the object
 * paired with the first validator that accepts the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Common.Tools.LicenseValidation {
	public class ValidatorWithMapping : IValidatorWithMapping {
		private readonly IDictionary<IValidator, Object> _validatorMap;


		public ValidatorWithMapping(IDictionary<IValidator, Object> validatorMap) {
			if (validatorMap == null)
				throw new ArgumentNullException(nameof(validatorMap));
			this._validatorMap = validatorMap;
		}

		public bool Check(string key) {
			return _validatorMap.Keys.Any(validator => validator.Check(key));
		}

		public Object GetMappedObject(string key) {
			// When several validators accept the key, the dictionary's key order decides which one
			// is used; if none accepts it, null is returned.
			var validator = _validatorMap.Keys.FirstOrDefault(v => v.Check(key));
			if (validator == null)
				return null;
			return _validatorMap[validator];
		}
	}
}
