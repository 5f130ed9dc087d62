/*
 * Component holding a serial number, text and two integer flags, with no behaviour.
 */
using UnityEngine;

public class DbItem : MonoBehaviour {
	public int mSerialNo;
	public string mTruthOrDareText = string.Empty;
	public int mTypeOfQuestions = 1;
	public int mIsTruthOrDare = 1;
}
