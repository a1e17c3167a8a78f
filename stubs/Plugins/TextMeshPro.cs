// Stand-in of TextMesh Pro's TextMeshPro component (3D text): it holds its text.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		[SerializeField]
		string m_text = string.Empty;

		public string text
		{
			get { return m_text; }
			set { m_text = value; }
		}
	}
}
