using UnityEngine;


/**
 * Компонент, описывающий способ отображения подсказки в обучении.
 */
public class TutorialHintConfig : MonoBehaviour
{
    /**
     * Определяет расположение стрелочки подсказки.
     */
    public TutorialArrowType type;
}
