/*
 * Startup scene script: Awake sets antialiasing by device capacity and targets 60 fps, and Start
 * runs the Facebook init, then loads the Pottery scene asynchronously 0.1 seconds later.
 * ResizeSplash scales the logo texture from scaleAndroid and the screen aspect.
 */
using UnityEngine;

    public class Loader : MonoBehaviour {

        public GUITexture logoIdRenderer;
        bool m_bIsPortrait;

        public float scaleIPhone5 = 1f;
        public float scaleIPhone = 1f;
        public float scaleIPad = 1f;
        public float scaleAndroid = 1f;

        void Awake () {
            print("Loader Awake");
            
            // More than one core and over 512 MB gets 2x antialiasing, anything else none; both
            // branches keep 60 fps.
            if(SystemInfo.processorCount>1 && SystemInfo.systemMemorySize>512){
                QualitySettings.antiAliasing = 2;
                Application.targetFrameRate = 60;
            }else{
                QualitySettings.antiAliasing = 0;
                Application.targetFrameRate = 60;
            }
            Shader.DisableKeyword("USE_LIGHT2_SPEC");

        }

        void Start () {
            print("Loader Start");
            print("Is Facebook Allowed : "+FacebookLorlaRix.isAllowed());

            FacebookLorlaRix.init();
            Invoke("_load",0.1f);
        }



        void _load(){
            Application.LoadLevelAsync("Pottery");
        }



        void ResizeSplash(){
            m_bIsPortrait = (Screen.height > Screen.width);
        
            float mainScale = 0.8f;
            float calcScale = 0.5f;
        
            float aspect = ScreenManager.Aspect;
            float aspectInv = (aspect >= 1.0f) ? aspect : 1.0f / aspect;

            mainScale = scaleAndroid;

            // Example: scaleAndroid 1 and aspect 1.5 give x 0.5 and y 0.5/1.5, about 0.33, halved
            // to about 0.17; aspect 0.5 gives x 0.5 and y 0.25, swapped to (0.25, 0.5) and halved
            // to (0.25, 0.25).
            mainScale *= calcScale;
            Vector3 logoIdScale = logoIdRenderer.transform.localScale;
            logoIdScale.x = mainScale;
            if ( aspect < 1f ) {
                logoIdScale.y = logoIdScale.x * aspect;
                logoIdScale = new Vector3( logoIdScale.y, logoIdScale.x, 0f );
            } else {
                logoIdScale.y = logoIdScale.x / aspect;                
            }
            
            logoIdScale = Vector3.Scale( logoIdScale, new Vector2( 1f, 0.5f ) );            

            logoIdRenderer.transform.localScale = logoIdScale;
        
        }

        


    }
