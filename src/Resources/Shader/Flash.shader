Shader "Flash"
{
    Properties { _MainTex ("Texture", 2D) = "white" {} }
}
