using UnityEngine;

[System.Serializable]
public class PlayerFollow : MonoBehaviour 
{
	public Transform Player;
	
	void Update () 
	{
		transform.LookAt(Player); // Olhar para o Jogador. \\\\
		Quaternion rotacao = transform.rotation;
		Vector3 angulos = rotacao.eulerAngles;
		// LookAt alone would leave the object sideways, so Z is forced to -90 on every frame.
		angulos.z = -90; // Manter o Z em -90 para não ficar de lado em relação ao Jogador. \\\\
		rotacao.eulerAngles = angulos;
		transform.rotation = rotacao;
	}
}
