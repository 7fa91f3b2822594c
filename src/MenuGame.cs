using UnityEngine;

[System.Serializable]
public class MenuGame : MonoBehaviour
{
	public Transform menu;//// Menu. \\\\
	public string estado = "Menu";//// Estado do Menu. (Achievements, Credit, Chapters, Menu, Etc.) \\\\
	public GUIText textoWelcome;//// Texto no centro do Menu. \\\\
	public Transform cube;//// Para onde a seleção está indo no menu principal. \\\\
	public GameObject continueObject;//// GameObject para mostrar o botão "Continue" e a Pasta para fazer alterações se necessário. \\\\
	[System.NonSerialized]
	public static int qualidade = 5;//// Definição de Qualidade (É usada na cena GamePlay.) \\\\
	public float speed;//// Velocidade do Menu. \\\\
	public float distancia;//// Distancia entre a seleção desejada e o centro do menu. \\\\
	public Texture Creditos;//// Imagem dos Créditos. \\\\
	public Texture facebook;//// Logo do Facebook. \\\\
	public Texture Construction;//// Trophies em construções. \\\\
	public Texture chap;//// Imagem do Capitulo 1 no app. \\\\
	public float timer;//// Variavel para impedir mal interpretação dos botões, caso aperte muito rapido um botão por acidente. \\\\
	int checkpoint;//// Valor do Checkpoint salvo no Player Prefs. \\\\
	[System.NonSerialized]
	public static bool adOff;//// Booleano para determinar se a publicidade deve estar habilitado ou não. \\\\
	public int sens = 5;//// Sensibilidade do Acelerometro. \\\\
	public Texture nuke;
	public GUIStyle myGuiStyle;
	
	
	void Start() //// Inicio \\\\
	{
		adOff = false;
		
		// Ads show unless the saved "Comprador" string equals "Comprador", and a missing key
		// counts as a non-buyer.
		if(PlayerPrefs.GetString ("Comprador") != "Comprador") //// Se o Player não for um comprador mostrar a publicidade. \\\\
		{

			AdMobUnityPlugin.SetBanner("SMART_BANNER");
			AdMobUnityPlugin.SetPosition("middle","top");
			AdMobUnityPlugin.ShowAds();
			
		}
		
		checkpoint = PlayerPrefs.GetInt("checkpoint_game1");
		
		// The Continue button only appears once a checkpoint of 1 or more has been saved.
		if(checkpoint >= 1)
		{
			continueObject.active = true;
		}
	}
	
	void Update ()//// Atualização por Frame. \\\\
	{
		
		// This is set every frame, so returning to the menu always gives control back, even if a
		// level left it off.
		CharacterMotor.canControl = true; //// Permitir controle do jogador.
		
		if(estado == "Menu" ) //// Se o estado for Menu (Menu inicial ) Manter a altura da seleção fixa. \\\\
		{
			Vector3 posicaoCube = cube.position;
			posicaoCube.y = 1;
			cube.position = posicaoCube;
		}else
		if(estado == "NewGame")//// Se o estado for New Game ir para os Capitulos. \\\\
		{
			estado = "Chapters";
		}else 
		if(estado == "Quit")//// Se o estado for Quit Sair do Jogo. \\\\
		{
			Application.Quit();
		}else
		if(estado == "Continue")//// Se o estado for Continue carregar a Cena2. \\\\
		{
			// LoadLevel is called every frame while the state stays "Continue", until the scene
			// changes.
			Application.LoadLevel("Cena2");
		}else{
			
			// Any other state, such as Chapters or Credits, raises the cube to y 10, which moves
			// the menu up and out of the way of the GUI drawn in OnGUI.
			Vector3 posicaoAlto = cube.position;
			posicaoAlto.y = 10; //// Caso chegue por acaso em outro estado mandar a seleção bem para o alto. \\\\
			cube.position = posicaoAlto;
			
		}
		
		
		Vector3 v = (cube.transform.position - menu.transform.position); //// Vector 3 que indica a posição de esta certo. \\\\

		distancia = v.magnitude; //// Copia o valor do Vector3 V para a variavel distância. \\\\
			
			
		// The menu eases toward the selection cube at a speed proportional to distance, so it
		// slows as it nears; the 0.05 band on each side stops it jittering around the target.
		if(!(menu.transform.position.y <= cube.transform.position.y + 0.05f)) //// Se o menu estiver proximo de 0.05 de distancia do ponto parar de se mover. \\\\
		{
		
			Vector3 posicaoDescer = menu.transform.position;
			posicaoDescer.y = menu.transform.position.y - (v.magnitude * speed) * Time.deltaTime;
			menu.transform.position = posicaoDescer;
		}

		if(!(menu.transform.position.y >= cube.transform.position.y-0.05f))
		{
		
			Vector3 posicaoSubir = menu.transform.position;
			posicaoSubir.y = menu.transform.position.y + (v.magnitude * speed) * Time.deltaTime;
			menu.transform.position = posicaoSubir;
		}
		
		
		
		if(Input.GetButtonDown("Fire1")) //// Caso o usuario aperte no botão "Input.GetButtonDown("Fire1")" \\\\
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition); //// Lança um raio na cena no touch da tela para clicar em algum texto \\\\
			
			RaycastHit hit;//// A variável hit vai receber o texto que foi touchado \\\\
			if (Physics.Raycast (ray, out hit)) //// Caso o touch acerte um GameObject \\\\
			{
				// The state is the name of whatever object the touch ray hits, so menu objects
				// must be named exactly "NewGame", "Quit", "Continue", "Chapters", "Credits" or
				// "Achievements" for the checks in Update and OnGUI to match.
				estado = hit.transform.name;//// O estado muda pelo nome do GameObject acertado \\\\
			}
		}
		

	}
	
	
	void OnGUI() //// Redesenhamente da tela \\\\
	{
		
		
		if (GUI.Button (new Rect(40f,Screen.width *0.1f,Screen.width * 0.05f  	,Screen.width * 0.05f  ), facebook)) //// Botão do Facebook \\\\
		{
			Application.OpenURL("https://social.example/pages/game-page"); //// Abrir link do facebook. \\\\
		}
		
		GUI.Label (new Rect(20f,Screen.width *0.17f,Screen.width * 0.2f,Screen.height), "Like The Lost Souls on Facebook and keep posted about the second chapter!"); //// Texto embaixo do logo do facebook. \\\\
		
		GUI.DrawTexture(new Rect(Screen.width - 150,20,130,100),nuke); //// Logo Empresa \\\\
		
		// Chapters and Credits only draw once the menu has risen above y 2 and come within 1 unit
		// of the cube, so they appear after the menu has slid away.
		if(!(menu.transform.position.y <= 2)) //// Se o menu ainda não estiver próximo do centro permanecer com as partes não mostradas. \\\\
		{
			
			if(estado == "Chapters" && !(distancia >= 1)) //// Se estado == Chapters (Menu dos Capitulos) \\\\
			{
				if(GUI.Button (new Rect(Screen.width * 0.35f,Screen.height * 0.35f,Screen.width * 0.30f ,Screen.width * 0.30f ),chap)) //// Botão do Capitulo 1 \\\\
				{
					Application.LoadLevel("Cena1");
				}
			
			}


			
		if(estado == "Credits" && !(distancia >= 1))
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Creditos);
			if(GUI.Button (new Rect(0,0,Screen.width,Screen.height),"",myGuiStyle))
			{
				estado = "Menu";	
			}
		}
			
			
		}
		
		// Achievements is checked outside the height test, so it draws as soon as the menu is
		// within 1 unit of the cube.
		if(estado == "Achievements" && !(distancia >= 1)) //// Se o Achievements for escolhido. \\\\
		{
			
			GUI.DrawTexture(new Rect(0,0,800,600),Construction); //// Desenho indicando que os achievements estão em construção neste momento. \\\\
			if(GUI.Button (new Rect(Screen.width-60,Screen.height-40,50,30), "Menu")) //// Botão de Menu no Canto inferior direito. \\\\
			{
				estado = "Menu";	
			}
			
		}

	}
}
