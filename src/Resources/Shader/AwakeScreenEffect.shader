Shader "AwakeScreenEffect"
{
    Properties { _MainTex ("Texture", 2D) = "white" {} _Progress ("Progress", Range(0, 1)) = 0 }
}
