using UnityEngine;
using UnityEngine.UI;


public class resizeTheText : MonoBehaviour {
	
	/// <summary>
	/// Greedy wrap: "a bb cc" with lineLength 4 gives "a\nbb\ncc".
	/// </summary>
	public string ResolveTextSize(string input, int lineLength) {
		// Split our entire string into an array of words
		
		string[] words = input.Split(' ');
		// Prepare a new empty string
		string result = string.Empty;
		// Prepare a temp empty string - used to store intermediate results.
		string temp = string.Empty;
		// Loop over each word
		foreach (string s in words) {
			// Append the current word to the current line and check its length

			string tempNew = temp + " " + s;

			if (tempNew.Length > lineLength) {
				result = result + temp + "\n";
				temp = s;
			} else {
				temp = tempNew;
			}
			

		}
		// One Last Append, to get the last line.
		result += temp;
		// Drops the leading space added in front of the first word.
		return result.Substring(1, result.Length - 1);




	}
}
