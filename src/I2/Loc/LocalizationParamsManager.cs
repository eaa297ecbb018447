/*
 * Keeps name/value parameter pairs for one GameObject. When a value is set, it asks the Localize
 * component on the same object to re-translate. Both lookup and update scan the list in order and
 * use the first entry whose Name matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
	{
		[System.Serializable]
		public struct ParamValue
		{
			public string Name;
			public string Value;
		}

		[SerializeField]
		public List<ParamValue>	_Params = new List<ParamValue>();

		public string GetParameterValue (string ParamName)
		{
			if (_Params != null) 
			{
				for (int i=0, imax=_Params.Count; i<imax; ++i)
				{
					if (_Params[i].Name==ParamName)
						return _Params[i].Value;
				}
			}
			return null;
		}

		public void SetParameterValue (string ParamName, string ParamValue, bool localize = true)
		{
			bool haveParameter = false;
			for (int i=0, imax=_Params.Count; i<imax; ++i)
			{
				if (_Params[i].Name == ParamName)
				{
					// ParamValue is a struct, so the indexer hands back a copy. The edited copy
					// must be written back or the change is lost.
					var param = _Params[i];
					param.Value = ParamValue;
					_Params[i] = param;
					haveParameter = true;
					break;
				}
			}

			if (!haveParameter)
				_Params.Add(new ParamValue{ Name=ParamName, Value=ParamValue });

			if (localize)
				OnLocalize();
		}

		public void OnLocalize()
		{
			Localize loc = GetComponent<Localize>();
			if (loc != null)
				loc.OnLocalize(true);
		}

	}
}
